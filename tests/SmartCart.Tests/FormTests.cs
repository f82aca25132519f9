/*
 * Drives the SmartCart form as a user would: each test shows a new form, finds controls by name,
 * clicks buttons, sets combo boxes and raises protected key and focus handlers, then reads the
 * tree, shopping labels and statistics list. The four data files are read into memory first and
 * written back after the form is disposed, so every test starts from the same lists, catalogue,
 * settings and statistics. Tests run one at a time because they share these files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartCart.Tests
{
	/// <summary>
	/// What a user does in SmartCart, started as Program starts it, through the form's own controls.
	/// The data files in the program's folder are put back after each test.
	/// </summary>
	public class FormTests : IDisposable
	{
		/// <summary>
		/// All four must exist in the program's folder, since the constructor reads each one and
		/// fails if one is missing.
		/// </summary>
		private static readonly string[] files = { "configuration.xml", "shoplists.xml", "productlist.xml", "statistics.xml" };
		private Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
		private SmartCart form;

		public FormTests()
		{
			foreach (string file in files)
			{
				this.saved[file] = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
			}
			this.Start();
		}

		public void Dispose()
		{
			// The form is disposed before the files are written back, so the restored bytes come
			// after anything it does on the way out.
			this.form.Dispose();
			foreach (string file in files)
			{
				File.WriteAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), this.saved[file]);
			}
		}

		private void Start()
		{
			this.form = new SmartCart();
			this.form.Show();
		}

		private void Restart()
		{
			// A fresh form replaces the old one, so what a test asserts after Restart is what a
			// new start picks up.
			this.form.Close();
			this.form.Dispose();
			this.Start();
		}

		private T Find<T>(string name) where T : Control
		{
			// Searches every nested control and takes the first match; a name with no match throws
			// an index error. Product check boxes are found this way by product name.
			return (T)this.form.Controls.Find(name, true)[0];
		}

		private void Click(string name)
		{
			this.Find<Button>(name).PerformClick();
		}

		private void Raise(Control control, string method, EventArgs e)
		{
			// OnKeyDown and OnGotFocus are protected, so they are reached by reflection; Invoke
			// dispatches virtually, so any override and the attached handlers run as for a real
			// key press or focus change.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		private void Press(Keys key)
		{
			// Keys go to the form itself: F2 selects tab 2 and F1 tab 0, as
			// KeysShowShoppingAndOrganising checks.
			this.Raise(this.form, "OnKeyDown", new KeyEventArgs(key));
		}

		/// <summary>
		/// The tabs get focus, as with F1 or a tab click.
		/// </summary>
		private void Shop()
		{
			this.Raise(this.Find<TabControl>("Modes"), "OnGotFocus", EventArgs.Empty);
		}

		private void AddList(string name)
		{
			// F2 opens the organising tab, where the add panel holds the list name box; a
			// duplicate or empty name adds nothing.
			this.Press(Keys.F2);
			this.Click("buttonAdd");
			this.Click("buttonAddList");
			this.Find<TextBox>("textBoxList").Text = name;
			this.Click("buttonListAdd");
			this.Click("buttonCancel");
		}

		private void AddProduct(string list, string category, string product, int amount)
		{
			this.Click("buttonAdd");
			// The category must be set before the product, since choosing a category fills
			// comboProducts. A null product adds nothing, and NumericUpDown throws when the amount
			// is outside its range.
			this.Find<ComboBox>("comboList").SelectedItem = list;
			this.Find<ComboBox>("comboCategory").SelectedItem = category;
			this.Find<ComboBox>("comboProducts").SelectedItem = product;
			this.Find<NumericUpDown>("numericUpDown").Value = amount;
			this.Click("buttonOK");
			this.Click("buttonCancel");
		}

		private TreeNode Node(params string[] path)
		{
			TreeNodeCollection nodes = this.Find<TreeView>("treeOrg").Nodes;
			TreeNode node = null;
			foreach (string text in path)
			{
				// Each name is matched among the children of the node before, starting at the
				// roots; First throws when no node has that text, and an empty path returns null.
				// A product's children read Antal and Pris.
				node = nodes.Cast<TreeNode>().First(n => n.Text == text);
				nodes = node.Nodes;
			}
			return node;
		}

		private List<Label> ShoppingLabels()
		{
			// Ordered by Top, then Left, the labels read row by row, so each row gives its amount
			// and then its name, as in 1,Limpa.
			return this.Find<TabPage>("tabHandla").Controls.OfType<Label>().OrderBy(l => l.Top).ThenBy(l => l.Left).ToList();
		}

		private string Texts(IEnumerable<Control> controls)
		{
			return string.Join(",", controls.Select(c => c.Text));
		}

		private string Texts(TreeNodeCollection nodes)
		{
			return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text));
		}

		[Fact]
		public void StartLoadsConfigurationAndCatalogue()
		{
			Assert.Equal("Normal", this.Find<ComboBox>("comboTextSize").SelectedItem);
			Assert.Equal("Svenska", this.Find<ComboBox>("comboLanguage").SelectedItem);
			Assert.Equal("Ikoner", this.Find<ComboBox>("comboAppearance").SelectedItem);
			Assert.Equal("Bokstav", this.Find<ComboBox>("comboSortBy").SelectedItem);
			Assert.Contains("Mejeri", this.Find<ComboBox>("comboCategory").Items.Cast<string>());
			// The category box for new catalogue products holds the same items in the same order.
			Assert.Equal(this.Find<ComboBox>("comboCategory").Items.Cast<string>(), this.Find<ComboBox>("comboCategory2").Items.Cast<string>());
		}

		[Fact]
		public void ShoppingViewShowsActiveListWithIcons()
		{
			this.AddList("Veckan");
			this.AddProduct("Veckan", "Frukt och grönt", "Bananer", 2);
			this.AddProduct("Veckan", "Bröd", "Limpa", 1);
			this.Shop();
			List<Label> labels = this.ShoppingLabels();
			// Sorting by letter puts Bröd before Frukt och grönt, so Limpa's row comes first
			// although it was added second.
			Assert.Equal("1,Limpa,2,Bananer", this.Texts(labels));
			Assert.Equal(System.Drawing.Color.FromArgb(245, 222, 179), labels[1].BackColor);
			Assert.Equal(12, labels[1].Font.Size);
			// Icon view shows two picture boxes, matching the two categories in the list.
			Assert.Equal(2, this.Find<TabPage>("tabHandla").Controls.OfType<PictureBox>().Count());
			Assert.Equal("Limpa,Bananer", string.Join(",", this.Find<TabPage>("tabHandla").Controls.OfType<CheckBox>().OrderBy(c => c.Top).Select(c => c.Name)));
		}

		[Fact]
		public void MarkBoughtAddsToMonthlyCost()
		{
			this.AddList("Veckan");
			this.AddProduct("Veckan", "Mejeri", "Mjölk", 2);
			this.Shop();
			CheckBox bought = this.Find<CheckBox>("Mjölk");
			bought.Checked = true;
			this.Shop();
			ListBox statistics = this.Find<ListBox>("listStatistics");
			Assert.Equal(12, statistics.Items.Count);
			// The list has one line per month, so the current month sits at index Month - 1; 28 is
			// the month's total once the two Mjölk are bought.
			Assert.EndsWith(DateTime.Now.Year + " = 28", statistics.Items[DateTime.Now.Month - 1].ToString());
			this.Find<CheckBox>("Mjölk").Checked = false;
			this.Shop();
			Assert.EndsWith(" = 0", statistics.Items[DateTime.Now.Month - 1].ToString());
		}

		[Fact]
		public void AddProductShowsInTreeOnceAndAmountIsThatListsAlone()
		{
			this.AddList("Veckan");
			this.AddList("Fest");
			this.AddProduct("Veckan", "Mejeri", "Ost", 3);
			this.AddProduct("Veckan", "Mejeri", "Ost", 5);
			this.AddProduct("Fest", "Mejeri", "Ost", 1);
			// The second add of Ost to Veckan changes nothing, so the amount stays 3, while Fest
			// keeps its own Ost with amount 1; 80 kr is the catalogue price carried in.
			Assert.Equal("Antal: 3,Pris: 80 kr", this.Texts(this.Node("Veckan", "Mejeri", "Ost").Nodes));
			Assert.Single(this.Node("Veckan", "Mejeri").Nodes);
			Assert.Equal("Antal: 1,Pris: 80 kr", this.Texts(this.Node("Fest", "Mejeri", "Ost").Nodes));
			this.AddList("Tom");
			this.AddProduct("Tom", "Mejeri", null, 1);
			Assert.Empty(this.Node("Tom").Nodes);
		}

		[Fact]
		public void NewListOnlyWithFreeNameAndFirstBecomesActive()
		{
			this.AddList("Veckan");
			this.AddList("Fest");
			this.AddList("Veckan");
			this.AddList("");
			// The repeated Veckan and the empty name were refused, and the lists keep the order
			// they were created in.
			Assert.Equal("Veckan,Fest", this.Texts(this.Find<TreeView>("treeOrg").Nodes));
			Assert.Equal(new[] { "Veckan", "Fest" }, this.Find<ComboBox>("comboList").Items.Cast<string>());
			this.Shop();
			Assert.Equal("Veckan", this.Find<ComboBox>("comboActiveList").SelectedItem);
		}

		[Fact]
		public void NewCatalogueProductOnlyWithFreeName()
		{
			this.Press(Keys.F2);
			this.Click("buttonAdd");
			foreach (string name in new[] { "Grädde", "Grädde", "Ost", "" })
			{
				this.Click("buttonAddProduct");
				this.Find<TextBox>("textBoxProduct").Text = name;
				this.Find<ComboBox>("comboCategory2").SelectedItem = "Mejeri";
				this.Click("buttonProductAdd");
			}
			this.Find<ComboBox>("comboCategory").SelectedItem = "Mejeri";
			// Only the first Grädde is taken: the repeat, the existing Ost and the empty name are
			// refused, and the new product is appended after the catalogue's own.
			Assert.Equal(new[] { "Mjölk", "Ost", "Smör", "Grädde" }, this.Find<ComboBox>("comboProducts").Items.Cast<string>());
		}

		[Fact]
		public void EditChangesOnlyThatListsProduct()
		{
			this.AddList("Veckan");
			this.AddList("Fest");
			this.AddProduct("Veckan", "Mejeri", "Ost", 3);
			this.AddProduct("Fest", "Mejeri", "Ost", 1);
			// Selecting the Antal node below a product is enough to edit it; further down the
			// product node itself is chosen.
			this.Find<TreeView>("treeOrg").SelectedNode = this.Node("Veckan", "Mejeri", "Ost", "Antal: 3");
			this.Click("buttonEdit");
			this.Find<NumericUpDown>("numericEditAmount").Value = 4;
			this.Find<NumericUpDown>("numericEditPrice").Value = 75;
			this.Click("buttonEditEdit");
			this.Find<TreeView>("treeOrg").SelectedNode = this.Node("Fest", "Mejeri", "Ost");
			this.Click("buttonEdit");
			this.Find<NumericUpDown>("numericEditAmount").Value = 9;
			// Cancel drops the 9, so Fest's Ost keeps amount 1 and price 80.
			this.Click("buttonEditCancel");
			Assert.Equal("Antal: 4,Pris: 75 kr", this.Texts(this.Node("Veckan", "Mejeri", "Ost").Nodes));
			Assert.Equal("Antal: 1,Pris: 80 kr", this.Texts(this.Node("Fest", "Mejeri", "Ost").Nodes));
		}

		[Fact]
		public void RemoveProductCategoryAndActiveList()
		{
			this.AddList("Veckan");
			this.AddList("Fest");
			this.AddProduct("Veckan", "Mejeri", "Ost", 1);
			this.AddProduct("Veckan", "Mejeri", "Mjölk", 3);
			this.AddProduct("Veckan", "Bröd", "Limpa", 1);
			this.AddProduct("Fest", "Bröd", "Knäckebröd", 2);
			TreeView tree = this.Find<TreeView>("treeOrg");
			this.Raise(tree, "OnGotFocus", EventArgs.Empty);
			// Removing a product node takes one product; removing a category node takes the
			// category with its products, here Bröd with Limpa.
			foreach (TreeNode node in new[] { this.Node("Veckan", "Mejeri", "Ost"), this.Node("Veckan", "Bröd") })
			{
				tree.SelectedNode = node;
				this.Click("buttonRemove");
			}
			this.Shop();
			Assert.Equal("3,Mjölk", this.Texts(this.ShoppingLabels()));
			this.Raise(tree, "OnGotFocus", EventArgs.Empty);
			// Veckan was active as the first list; once it goes, the shopping view shows Fest.
			tree.SelectedNode = this.Node("Veckan");
			this.Click("buttonRemove");
			this.Shop();
			Assert.Equal("Fest", this.Texts(tree.Nodes));
			Assert.Equal("2,Knäckebröd", this.Texts(this.ShoppingLabels()));
		}

		[Fact]
		public void SettingsShapeShoppingViewAndAreKept()
		{
			this.AddList("Veckan");
			this.AddList("Fest");
			this.AddProduct("Fest", "Bröd", "Limpa", 1);
			this.AddProduct("Fest", "Frukt och grönt", "Bananer", 2);
			this.AddProduct("Veckan", "Bröd", "Limpa", 1);
			this.Shop();
			this.Find<CheckBox>("Limpa").Checked = true;
			this.Find<ComboBox>("comboActiveList").SelectedItem = "Fest";
			this.Find<ComboBox>("comboTextSize").SelectedItem = "Stor";
			this.Find<ComboBox>("comboAppearance").SelectedItem = "Rubriker";
			this.Find<ComboBox>("comboSortBy").SelectedItem = "Hemköp";
			this.Shop();
			List<Label> labels = this.ShoppingLabels();
			// Rubriker puts the category name above its rows, and Hemköp orders by store position,
			// so Frukt och grönt now comes before Bröd.
			Assert.Equal("Frukt och grönt,2,Bananer,Bröd,1,Limpa", this.Texts(labels));
			Assert.Equal(14, labels[0].Font.Size);
			Assert.Equal(2, this.Find<TabPage>("tabHandla").Controls.OfType<PictureBox>().Count());
			// Fest's own Limpa was never checked, while the month's total from Veckan's Limpa
			// stays.
			Assert.False(this.Find<CheckBox>("Limpa").Checked);
			Assert.EndsWith(" = 28", this.Find<ListBox>("listStatistics").Items[DateTime.Now.Month - 1].ToString());
			this.Restart();
			Assert.Equal("Fest", this.Find<ComboBox>("comboActiveList").SelectedItem);
			Assert.Equal("Stor", this.Find<ComboBox>("comboTextSize").SelectedItem);
			Assert.Equal("Rubriker", this.Find<ComboBox>("comboAppearance").SelectedItem);
			Assert.Equal("Hemköp", this.Find<ComboBox>("comboSortBy").SelectedItem);
		}

		[Fact]
		public void KeysShowShoppingAndOrganising()
		{
			TabControl modes = this.Find<TabControl>("Modes");
			this.Press(Keys.F2);
			Assert.Equal(2, modes.SelectedIndex);
			this.Press(Keys.F1);
			Assert.Equal(0, modes.SelectedIndex);
		}

		[Fact]
		public void ListsCatalogueAndStatisticsAreSavedAndLoaded()
		{
			this.AddList("Veckan");
			this.AddProduct("Veckan", "Mejeri", "Mjölk", 2);
			this.Find<TreeView>("treeOrg").SelectedNode = this.Node("Veckan", "Mejeri", "Mjölk");
			this.Click("buttonEdit");
			this.Find<NumericUpDown>("numericEditPrice").Value = 15;
			this.Click("buttonEditEdit");
			// A catalogue product added with no category chosen is found under Frukt och grönt
			// after the restart.
			this.Click("buttonAdd");
			this.Click("buttonAddProduct");
			this.Find<TextBox>("textBoxProduct").Text = "Grädde";
			this.Click("buttonProductAdd");
			this.Shop();
			this.Find<CheckBox>("Mjölk").Checked = true;
			this.Restart();
			Assert.Equal("Antal: 2,Pris: 15 kr", this.Texts(this.Node("Veckan", "Mejeri", "Mjölk").Nodes));
			Assert.True(this.Find<CheckBox>("Mjölk").Checked);
			// 30 fits amount 2 times the edited price of 15.
			Assert.EndsWith(" = 30", this.Find<ListBox>("listStatistics").Items[DateTime.Now.Month - 1].ToString());
			this.Find<ComboBox>("comboCategory").SelectedItem = "Frukt och grönt";
			Assert.Contains("Grädde", this.Find<ComboBox>("comboProducts").Items.Cast<string>());
		}
	}
}
