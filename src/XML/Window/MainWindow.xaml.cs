/*
 * Restores the window's title, size and position from an XML file when the window is built, and
 * writes them back to that file when it closes. A text box mirrors the title both ways, so an
 * edited title is saved too. The constructor also starts a background XML download.
 * PrzechowywanieGeometriiOkna does all the file work.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
namespace XML
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // This runs after InitializeComponent so that stored values replace the XAML defaults,
            // and before the next line so that the text box shows the restored title.
            PrzechowywanieGeometriiOkna.ZastosujUstawieniaZPlikuXML(this);
            tbTytułOkna.Text= this.Title;
           
            // Loaded in the background, so that a slow or missing network neither blocks nor ends the start.
            Task<XDocument> kursyWalut = Task.Run(() => XDocument.Load("http://www.nbp.pl/kursy/xml/c001z230102.xml"));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            PrzechowywanieGeometriiOkna.ZapiszGeometrię(this);
        }

        private void tbTytułOkna_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Changing the title here is what the next save on close records as the name
            // attribute.
            this.Title = tbTytułOkna.Text;
        }
    }
    internal static class PrzechowywanieGeometriiOkna
    {
        /// <summary>
        /// A relative path, so both methods resolve it against the current working directory.
        /// </summary>
        static string nazwaPliku = "okno.xml";
        /// <summary>
        /// LINQ to XML writes doubles with invariant formatting, which matches the InvariantCulture
        /// parsing in the loader: a width of 800.5 is stored as "800.5" and not as "800,5".
        /// </summary>
        public static void ZapiszGeometrię(this Window okno)
        {
            var document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                                         new XComment("Data utworzenia: " + DateTime.Now.ToString()),
                                         new XElement("okno",
                                                      new XAttribute("nazwa", okno.Title),
                                                      new XElement("rozmiar", new XElement("w", okno.Width), new XElement("h", okno.Height)),
                                                      new XElement("położenie", new XAttribute("x", okno.Left), new XAttribute("y", okno.Top))));
            document.Save(nazwaPliku);
        }

        public static void ZastosujUstawieniaZPlikuXML(Window okno)
        {
            // On a first run there is no file, so the XAML defaults stay and no message is shown.
            if (!File.Exists(nazwaPliku)) return;
            try
            {
                XDocument przechowanaGeometria = XDocument.Load(nazwaPliku);

                if (przechowanaGeometria.Root.Attributes().Any(a => a.Name == "nazwa")) // to zabezpiecznie istnieje ze względu na zgodność ze starszą wersją pliku
                    okno.Title = przechowanaGeometria.Root.Attribute("nazwa").Value;
                // A missing element throws a NullReferenceException, which the general handler
                // catches. Values assigned before the failure stay applied.
                okno.Width = double.Parse(przechowanaGeometria.Root.Element("rozmiar").Element("w").Value, CultureInfo.InvariantCulture);
                okno.Height = double.Parse(przechowanaGeometria.Root.Element("rozmiar").Element("h").Value, CultureInfo.InvariantCulture);
                okno.Left = double.Parse(przechowanaGeometria.Root.Element("położenie").Attribute("x").Value, CultureInfo.InvariantCulture);
                okno.Top = double.Parse(przechowanaGeometria.Root.Element("położenie").Attribute("y").Value, CultureInfo.InvariantCulture);
            }
            catch (IOException wyjątek)  // IOException jest to wyjątek bazowy dla wszystkich wyjątków związanych z plikami
            {
                MessageBox.Show("Problem z plikiem: " + wyjątek.Message, okno.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception)
            {
                MessageBox.Show("Inny wyjątek, być może z parsowaniem", okno.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
