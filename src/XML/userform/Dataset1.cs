namespace xml
{
	/// <summary>
	/// userform の型付きデータセット。
	/// </summary>
	public class Dataset1 : System.Data.DataSet
	{
	}
}
