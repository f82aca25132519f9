/*
 * Reads and writes four XML files (configuration, shopping lists, product catalogue and
 * statistics) in the program's folder. Each XmlTo method opens its file through Load and builds
 * objects from attributes. Each ToXml method builds a new document with AddElement and saves it
 * over the old file. Shopping lists and the catalogue share one layout, a named element holding
 * category elements that hold product elements, read by XmlToShoplist and written by
 * ShoplistToXml. Statistics pass through the static Statistics.years dictionary, which loading
 * replaces as a whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SmartCart
{
	/// <summary>
	/// Reads and writes the configuration, the shopping lists, the product catalogue and the statistics
	/// as XML files in the program's folder.
	/// </summary>
	public class XmlHandler
	{
		private string folder;

		public XmlHandler()
		{
			// BaseDirectory is the executable's folder, so the files are found there whatever the
			// current working directory is.
			this.folder = AppDomain.CurrentDomain.BaseDirectory;
		}

		public Configuration XmlToConfiguration()
		{
			XmlElement root = this.Load("configuration.xml");
			Configuration configuration = new Configuration();
			configuration.activeList = root.GetAttribute("activeList");
			configuration.language = root.GetAttribute("language");
			configuration.textSize = root.GetAttribute("textSize");
			configuration.appearance = root.GetAttribute("appearance");
			configuration.sortBy = root.GetAttribute("sortBy");
			return configuration;
		}

		public List<Shoplist> XmlToShoplists()
		{
			List<Shoplist> shoplists = new List<Shoplist>();
			// SelectNodes matches only direct children of the root, in document order, so the
			// lists come back in the order ShoplistsToXml wrote them.
			foreach (XmlElement element in this.Load("shoplists.xml").SelectNodes("shoplist"))
			{
				shoplists.Add(this.XmlToShoplist(element));
			}
			return shoplists;
		}

		public Shoplist XmlToProductlist()
		{
			// The catalogue's root element is itself the list, where shoplists.xml wraps each list
			// in a child element.
			return this.XmlToShoplist(this.Load("productlist.xml"));
		}

		/// <summary>
		/// Fills Statistics.years from the file.
		/// </summary>
		public void XmlToStatistics()
		{
			// The dictionary is replaced before the file is read, so a failed load leaves it empty
			// or partly filled rather than holding old values.
			Statistics.years = new Dictionary<string, Dictionary<string, int>>();
			foreach (XmlElement year in this.Load("statistics.xml").SelectNodes("year"))
			{
				Dictionary<string, int> months = new Dictionary<string, int>();
				foreach (XmlElement month in year.SelectNodes("month"))
				{
					// For example, a month named "3" with total "120" gives months["3"] = 120; if
					// a month name repeats, the later one overwrites the earlier.
					months[month.GetAttribute("name")] = Convert.ToInt32(month.GetAttribute("total"));
				}
				Statistics.years[year.GetAttribute("name")] = months;
			}
		}

		public void ConfigurationToXml(Configuration configuration)
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = this.AddElement(document, "configuration");
			root.SetAttribute("activeList", configuration.activeList);
			root.SetAttribute("language", configuration.language);
			root.SetAttribute("textSize", configuration.textSize);
			root.SetAttribute("appearance", configuration.appearance);
			root.SetAttribute("sortBy", configuration.sortBy);
			// Save overwrites any existing file at this path.
			document.Save(Path.Combine(this.folder, "configuration.xml"));
		}

		public void ShoplistsToXml(List<Shoplist> shoplists)
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = this.AddElement(document, "shoplists");
			foreach (Shoplist shoplist in shoplists)
			{
				this.ShoplistToXml(this.AddElement(root, "shoplist"), shoplist);
			}
			document.Save(Path.Combine(this.folder, "shoplists.xml"));
		}

		public void StatisticsToXml()
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = this.AddElement(document, "statistics");
			foreach (string year in Statistics.years.Keys)
			{
				XmlElement yearElement = this.AddElement(root, "year");
				yearElement.SetAttribute("name", year);
				foreach (string month in Statistics.years[year].Keys)
				{
					XmlElement monthElement = this.AddElement(yearElement, "month");
					monthElement.SetAttribute("name", month);
					// Month keys are written as stored, for example "1" to "12" as created by
					// checkStatYear.
					monthElement.SetAttribute("total", Statistics.years[year][month].ToString());
				}
			}
			document.Save(Path.Combine(this.folder, "statistics.xml"));
		}

		public void ProductlistToXml(Shoplist productlist)
		{
			XmlDocument document = new XmlDocument();
			// The list's name and categories go straight onto the productlist root, which is the
			// element XmlToProductlist reads.
			this.ShoplistToXml(this.AddElement(document, "productlist"), productlist);
			document.Save(Path.Combine(this.folder, "productlist.xml"));
		}

		private XmlElement Load(string file)
		{
			XmlDocument document = new XmlDocument();
			// Throws if the file is missing or is not well-formed XML.
			document.Load(Path.Combine(this.folder, file));
			return document.DocumentElement;
		}

		private XmlElement AddElement(XmlNode parent, string tag)
		{
			// A document has no OwnerDocument, so at the top level the parent itself is the
			// document that must create the child.
			XmlDocument document = parent as XmlDocument ?? parent.OwnerDocument;
			// AppendChild returns the node it added, so callers can go on filling in the new
			// element.
			return (XmlElement)parent.AppendChild(document.CreateElement(tag));
		}

		private Shoplist XmlToShoplist(XmlElement element)
		{
			Shoplist shoplist = new Shoplist(element.GetAttribute("name"));
			foreach (XmlElement categoryElement in element.SelectNodes("category"))
			{
				Category category = new Category(categoryElement.GetAttribute("name"), categoryElement.GetAttribute("color"),
					categoryElement.GetAttribute("position"), categoryElement.GetAttribute("image"));
				foreach (XmlElement productElement in categoryElement.SelectNodes("product"))
				{
					// Products go straight into the category's list rather than through
					// AddProduct, which would store a copy.
					category.GetProducts().Add(new Product(productElement.GetAttribute("name"), productElement.GetAttribute("amount"),
						productElement.GetAttribute("bought"), productElement.GetAttribute("price")));
				}
				shoplist.AddCategory(category);
			}
			return shoplist;
		}

		private void ShoplistToXml(XmlElement element, Shoplist shoplist)
		{
			// The name goes on the element it is given, so this serves both a shoplist child and
			// the productlist root.
			element.SetAttribute("name", shoplist.name);
			foreach (Category category in shoplist.GetCategories())
			{
				XmlElement categoryElement = this.AddElement(element, "category");
				categoryElement.SetAttribute("name", category.name);
				categoryElement.SetAttribute("color", category.color);
				categoryElement.SetAttribute("position", category.position.ToString());
				categoryElement.SetAttribute("image", category.image);
				foreach (Product product in category.GetProducts())
				{
					XmlElement productElement = this.AddElement(categoryElement, "product");
					productElement.SetAttribute("name", product.name);
					productElement.SetAttribute("amount", product.amount.ToString());
					// A bool writes as "True" or "False", which Convert.ToBoolean in the Product
					// constructor reads back.
					productElement.SetAttribute("bought", product.bought.ToString());
					productElement.SetAttribute("price", product.price.ToString());
				}
			}
		}
	}
}
