/*
 * Main window of a shopping-list program. At startup it loads configuration, shopping lists, a
 * product catalogue and statistics through XmlHandler, keeps them in memory while the user works,
 * and writes all four back when the form closes. One tab draws the active list as rows of
 * checkboxes and labels. Another holds settings and monthly cost figures. A third shows every list
 * as a tree of list, category, product and product info that can be added to, edited and deleted.
 * Checkbox states are folded back into products and statistics by CheckBought, which has to run
 * before the shopping rows are thrown away and rebuilt.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SmartCart
{
	/// <summary>
	/// Form that owns the loaded data as fields and rebuilds its views from that data whenever they
	/// need refreshing.
	/// </summary>
	public class SmartCart : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl Modes;
		private System.Windows.Forms.TabPage tabOrdna;
		private System.Windows.Forms.TabPage tabHandla;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TreeView treeOrg;
		private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.ContextMenu menuAdd;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.TabPage tabInst;
		private System.Windows.Forms.ComboBox comboLanguage;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboTextSize;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboActiveList;
		private System.Windows.Forms.Panel AddPanel;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown numericUpDown;
		private System.Windows.Forms.ComboBox comboProducts;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAddList;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox comboList;
		private System.Windows.Forms.ComboBox comboCategory;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel panelAddList;
		private System.Windows.Forms.Button buttonListCancel;
		private System.Windows.Forms.Button buttonListAdd;
		private System.Windows.Forms.TextBox textBoxList;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox comboAppearance;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox comboSortBy;
		private System.Windows.Forms.Button buttonAddProduct;
		private System.Windows.Forms.Panel panelAddProduct;
		private System.Windows.Forms.Button buttonProductCancel;
		private System.Windows.Forms.Button buttonProductAdd;
		private System.Windows.Forms.TextBox textBoxProduct;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox comboCategory2;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ListBox listStatistics;
		private System.Windows.Forms.Panel panelEditProduct;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericEditPrice;
		private System.Windows.Forms.NumericUpDown numericEditAmount;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonEditCancel;
		private System.Windows.Forms.Button buttonEditEdit;

		/// <summary>
		/// Reads and writes all persisted data; it is created once in the constructor and used
		/// again when the form closes.
		/// </summary>
		private XmlHandler xmlHandler;
		/// <summary>
		/// All shopping lists. Every lookup in this form finds a list by comparing names, and
		/// AddShoplist refuses a name already present.
		/// </summary>
		private List<Shoplist> shoplists;
		/// <summary>
		/// Catalogue of products per category that AddProduct copies from; it is a Shoplist, so it
		/// has the same category and product structure as the shopping lists.
		/// </summary>
		private Shoplist productlist;
		/// <summary>
		/// Controls currently placed on the shopping tab, tracked so CreateShoppingView can remove
		/// them before drawing again; labelname holds both category headers and product names.
		/// </summary>
		private List<Label> labelname;
		private List<Label> labelamount;
		private List<CheckBox> checkbought;
		private List<PictureBox> icons;
		/// <summary>
		/// List drawn on the shopping tab and searched by CheckBought; it may be a placeholder
		/// named tmp that is not in shoplists when the configured name matches no list.
		/// </summary>
		private Shoplist activeList;
		private Configuration configuration;
		/// <summary>
		/// Names of the product being edited. CreateEditPanel sets them and EditProduct reads and
		/// clears them, because the edit panel's OK handler has no other way to know the target.
		/// </summary>
		private string editShoplist;
		private string editCategory;
		private string editProduct;
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Tabs are added in the order tabHandla, tabInst, tabOrdna, giving the indexes 0, 1 and 2
		/// that SmartCart_KeyDown selects; the add and edit panels start hidden and the remove
		/// button starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this.Modes = new System.Windows.Forms.TabControl();
			this.tabHandla = new System.Windows.Forms.TabPage();
			this.tabInst = new System.Windows.Forms.TabPage();
			this.listStatistics = new System.Windows.Forms.ListBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.comboSortBy = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.comboAppearance = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.comboActiveList = new System.Windows.Forms.ComboBox();
			this.comboLanguage = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.comboTextSize = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabOrdna = new System.Windows.Forms.TabPage();
			this.panelEditProduct = new System.Windows.Forms.Panel();
			this.buttonEditCancel = new System.Windows.Forms.Button();
			this.buttonEditEdit = new System.Windows.Forms.Button();
			this.numericEditPrice = new System.Windows.Forms.NumericUpDown();
			this.numericEditAmount = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.AddPanel = new System.Windows.Forms.Panel();
			this.panelAddProduct = new System.Windows.Forms.Panel();
			this.comboCategory2 = new System.Windows.Forms.ComboBox();
			this.buttonProductCancel = new System.Windows.Forms.Button();
			this.buttonProductAdd = new System.Windows.Forms.Button();
			this.textBoxProduct = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.buttonAddProduct = new System.Windows.Forms.Button();
			this.comboCategory = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.comboProducts = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelAddList = new System.Windows.Forms.Panel();
			this.buttonListCancel = new System.Windows.Forms.Button();
			this.buttonListAdd = new System.Windows.Forms.Button();
			this.textBoxList = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.buttonAddList = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.comboList = new System.Windows.Forms.ComboBox();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.treeOrg = new System.Windows.Forms.TreeView();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.menuAdd = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.Modes.SuspendLayout();
			this.tabInst.SuspendLayout();
			this.tabOrdna.SuspendLayout();
			this.panelEditProduct.SuspendLayout();
			this.AddPanel.SuspendLayout();
			this.panelAddProduct.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panelAddList.SuspendLayout();
			this.SuspendLayout();
			// 
			// Modes
			// 
			this.Modes.Controls.Add(this.tabHandla);
			this.Modes.Controls.Add(this.tabInst);
			this.Modes.Controls.Add(this.tabOrdna);
			this.Modes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Modes.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.Modes.Location = new System.Drawing.Point(0, 0);
			this.Modes.Name = "Modes";
			this.Modes.SelectedIndex = 0;
			this.Modes.Size = new System.Drawing.Size(240, 294);
			this.Modes.TabIndex = 0;
			this.Modes.TabStop = false;
			this.Modes.GotFocus += new System.EventHandler(this.Modes_GotFocus);
			// 
			// tabHandla
			// 
			this.tabHandla.AutoScroll = true;
			this.tabHandla.Location = new System.Drawing.Point(0, 0);
			this.tabHandla.Name = "tabHandla";
			this.tabHandla.Size = new System.Drawing.Size(240, 267);
			this.tabHandla.Text = " Handla         ";
			// 
			// tabInst
			// 
			this.tabInst.Controls.Add(this.listStatistics);
			this.tabInst.Controls.Add(this.label14);
			this.tabInst.Controls.Add(this.label12);
			this.tabInst.Controls.Add(this.comboSortBy);
			this.tabInst.Controls.Add(this.label11);
			this.tabInst.Controls.Add(this.comboAppearance);
			this.tabInst.Controls.Add(this.label5);
			this.tabInst.Controls.Add(this.comboActiveList);
			this.tabInst.Controls.Add(this.comboLanguage);
			this.tabInst.Controls.Add(this.label4);
			this.tabInst.Controls.Add(this.comboTextSize);
			this.tabInst.Controls.Add(this.label3);
			this.tabInst.Location = new System.Drawing.Point(0, 0);
			this.tabInst.Name = "tabInst";
			this.tabInst.Size = new System.Drawing.Size(232, 265);
			this.tabInst.Text = "  Val  ";
			// 
			// listStatistics
			// 
			this.listStatistics.Location = new System.Drawing.Point(25, 170);
			this.listStatistics.Name = "listStatistics";
			this.listStatistics.Size = new System.Drawing.Size(186, 86);
			this.listStatistics.TabIndex = 19;
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label14.Location = new System.Drawing.Point(25, 153);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(120, 13);
			this.label14.Text = "Månadskostnad: ";
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label12.Location = new System.Drawing.Point(25, 122);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 20);
			this.label12.Text = "Sortering: ";
			// 
			// comboSortBy
			// 
			this.comboSortBy.Items.Add("Bokstav");
			this.comboSortBy.Items.Add("Hemköp");
			this.comboSortBy.Location = new System.Drawing.Point(111, 120);
			this.comboSortBy.Name = "comboSortBy";
			this.comboSortBy.Size = new System.Drawing.Size(100, 22);
			this.comboSortBy.TabIndex = 11;
			this.comboSortBy.SelectedIndexChanged += new System.EventHandler(this.comboSortBy_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label11.Location = new System.Drawing.Point(25, 94);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 20);
			this.label11.Text = "Utseende: ";
			// 
			// comboAppearance
			// 
			this.comboAppearance.Items.Add("Ikoner");
			this.comboAppearance.Items.Add("Rubriker");
			this.comboAppearance.Location = new System.Drawing.Point(111, 92);
			this.comboAppearance.Name = "comboAppearance";
			this.comboAppearance.Size = new System.Drawing.Size(100, 22);
			this.comboAppearance.TabIndex = 8;
			this.comboAppearance.SelectedIndexChanged += new System.EventHandler(this.comboAppearance_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label5.Location = new System.Drawing.Point(25, 66);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 20);
			this.label5.Text = "Aktiv lista:";
			// 
			// comboActiveList
			// 
			this.comboActiveList.Location = new System.Drawing.Point(111, 64);
			this.comboActiveList.Name = "comboActiveList";
			this.comboActiveList.Size = new System.Drawing.Size(100, 22);
			this.comboActiveList.TabIndex = 5;
			this.comboActiveList.SelectedIndexChanged += new System.EventHandler(this.comboActiveList_SelectedIndexChanged);
			// 
			// comboLanguage
			// 
			this.comboLanguage.Items.Add("Svenska");
			this.comboLanguage.Location = new System.Drawing.Point(111, 36);
			this.comboLanguage.Name = "comboLanguage";
			this.comboLanguage.Size = new System.Drawing.Size(100, 22);
			this.comboLanguage.TabIndex = 4;
			this.comboLanguage.SelectedIndexChanged += new System.EventHandler(this.comboLanguage_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(25, 38);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "Språk:";
			// 
			// comboTextSize
			// 
			this.comboTextSize.Items.Add("Liten");
			this.comboTextSize.Items.Add("Normal");
			this.comboTextSize.Items.Add("Stor");
			this.comboTextSize.Location = new System.Drawing.Point(111, 7);
			this.comboTextSize.Name = "comboTextSize";
			this.comboTextSize.Size = new System.Drawing.Size(100, 22);
			this.comboTextSize.TabIndex = 1;
			this.comboTextSize.SelectedIndexChanged += new System.EventHandler(this.comboTextSize_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(25, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.Text = "Textstrl:";
			// 
			// tabOrdna
			// 
			this.tabOrdna.Controls.Add(this.panelEditProduct);
			this.tabOrdna.Controls.Add(this.AddPanel);
			this.tabOrdna.Controls.Add(this.buttonRemove);
			this.tabOrdna.Controls.Add(this.buttonEdit);
			this.tabOrdna.Controls.Add(this.treeOrg);
			this.tabOrdna.Controls.Add(this.buttonAdd);
			this.tabOrdna.Location = new System.Drawing.Point(0, 0);
			this.tabOrdna.Name = "tabOrdna";
			this.tabOrdna.Size = new System.Drawing.Size(232, 265);
			this.tabOrdna.Text = "         Ordna ";
			// 
			// panelEditProduct
			// 
			this.panelEditProduct.Controls.Add(this.buttonEditCancel);
			this.panelEditProduct.Controls.Add(this.buttonEditEdit);
			this.panelEditProduct.Controls.Add(this.numericEditPrice);
			this.panelEditProduct.Controls.Add(this.numericEditAmount);
			this.panelEditProduct.Controls.Add(this.label15);
			this.panelEditProduct.Controls.Add(this.label2);
			this.panelEditProduct.Controls.Add(this.label1);
			this.panelEditProduct.Location = new System.Drawing.Point(3, 4);
			this.panelEditProduct.Name = "panelEditProduct";
			this.panelEditProduct.Size = new System.Drawing.Size(234, 224);
			this.panelEditProduct.Visible = false;
			// 
			// buttonEditCancel
			// 
			this.buttonEditCancel.Location = new System.Drawing.Point(125, 162);
			this.buttonEditCancel.Name = "buttonEditCancel";
			this.buttonEditCancel.Size = new System.Drawing.Size(72, 20);
			this.buttonEditCancel.TabIndex = 6;
			this.buttonEditCancel.Text = "Avbryt";
			this.buttonEditCancel.Click += new System.EventHandler(this.buttonEditCancel_Click);
			// 
			// buttonEditEdit
			// 
			this.buttonEditEdit.Location = new System.Drawing.Point(35, 162);
			this.buttonEditEdit.Name = "buttonEditEdit";
			this.buttonEditEdit.Size = new System.Drawing.Size(72, 20);
			this.buttonEditEdit.TabIndex = 5;
			this.buttonEditEdit.Text = "Ändra";
			this.buttonEditEdit.Click += new System.EventHandler(this.buttonEditEdit_Click);
			// 
			// numericEditPrice
			// 
			this.numericEditPrice.Location = new System.Drawing.Point(109, 101);
			this.numericEditPrice.Name = "numericEditPrice";
			this.numericEditPrice.Size = new System.Drawing.Size(72, 22);
			this.numericEditPrice.TabIndex = 2;
			// 
			// numericEditAmount
			// 
			this.numericEditAmount.Location = new System.Drawing.Point(109, 55);
			this.numericEditAmount.Name = "numericEditAmount";
			this.numericEditAmount.Size = new System.Drawing.Size(72, 22);
			this.numericEditAmount.TabIndex = 1;
			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label15.Location = new System.Drawing.Point(35, 103);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(68, 20);
			this.label15.Text = "Pris";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(35, 57);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.Text = "Antal";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(16, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(138, 20);
			this.label1.Text = "Ändra produkten";
			// 
			// AddPanel
			// 
			this.AddPanel.Controls.Add(this.panelAddProduct);
			this.AddPanel.Controls.Add(this.panel2);
			this.AddPanel.Controls.Add(this.panelAddList);
			this.AddPanel.Controls.Add(this.buttonAddList);
			this.AddPanel.Controls.Add(this.label8);
			this.AddPanel.Controls.Add(this.comboList);
			this.AddPanel.Location = new System.Drawing.Point(0, 0);
			this.AddPanel.Name = "AddPanel";
			this.AddPanel.Size = new System.Drawing.Size(240, 224);
			this.AddPanel.Visible = false;
			// 
			// panelAddProduct
			// 
			this.panelAddProduct.Controls.Add(this.comboCategory2);
			this.panelAddProduct.Controls.Add(this.buttonProductCancel);
			this.panelAddProduct.Controls.Add(this.buttonProductAdd);
			this.panelAddProduct.Controls.Add(this.textBoxProduct);
			this.panelAddProduct.Controls.Add(this.label13);
			this.panelAddProduct.Location = new System.Drawing.Point(0, 0);
			this.panelAddProduct.Name = "panelAddProduct";
			this.panelAddProduct.Size = new System.Drawing.Size(233, 171);
			this.panelAddProduct.Visible = false;
			// 
			// comboCategory2
			// 
			this.comboCategory2.Location = new System.Drawing.Point(13, 137);
			this.comboCategory2.Name = "comboCategory2";
			this.comboCategory2.Size = new System.Drawing.Size(121, 22);
			this.comboCategory2.TabIndex = 5;
			// 
			// buttonProductCancel
			// 
			this.buttonProductCancel.Location = new System.Drawing.Point(140, 110);
			this.buttonProductCancel.Name = "buttonProductCancel";
			this.buttonProductCancel.Size = new System.Drawing.Size(72, 21);
			this.buttonProductCancel.TabIndex = 3;
			this.buttonProductCancel.Text = "Avbryt";
			this.buttonProductCancel.Click += new System.EventHandler(this.buttonProductCancel_Click);
			// 
			// buttonProductAdd
			// 
			this.buttonProductAdd.Location = new System.Drawing.Point(140, 137);
			this.buttonProductAdd.Name = "buttonProductAdd";
			this.buttonProductAdd.Size = new System.Drawing.Size(72, 22);
			this.buttonProductAdd.TabIndex = 2;
			this.buttonProductAdd.Text = "Lägg till";
			this.buttonProductAdd.Click += new System.EventHandler(this.buttonProductAdd_Click);
			// 
			// textBoxProduct
			// 
			this.textBoxProduct.Location = new System.Drawing.Point(13, 110);
			this.textBoxProduct.Name = "textBoxProduct";
			this.textBoxProduct.Size = new System.Drawing.Size(121, 21);
			this.textBoxProduct.TabIndex = 1;
			this.textBoxProduct.Text = "Produktnamn";
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label13.Location = new System.Drawing.Point(16, 84);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(100, 18);
			this.label13.Text = "Ny produkt";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonAddProduct);
			this.panel2.Controls.Add(this.comboCategory);
			this.panel2.Controls.Add(this.label9);
			this.panel2.Controls.Add(this.buttonCancel);
			this.panel2.Controls.Add(this.label7);
			this.panel2.Controls.Add(this.numericUpDown);
			this.panel2.Controls.Add(this.comboProducts);
			this.panel2.Controls.Add(this.label6);
			this.panel2.Controls.Add(this.buttonOK);
			this.panel2.Location = new System.Drawing.Point(7, 71);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(225, 156);
			// 
			// buttonAddProduct
			// 
			this.buttonAddProduct.Location = new System.Drawing.Point(136, 69);
			this.buttonAddProduct.Name = "buttonAddProduct";
			this.buttonAddProduct.Size = new System.Drawing.Size(72, 22);
			this.buttonAddProduct.TabIndex = 20;
			this.buttonAddProduct.Text = "Ny..";
			this.buttonAddProduct.Click += new System.EventHandler(this.buttonAddProduct_Click);
			// 
			// comboCategory
			// 
			this.comboCategory.Location = new System.Drawing.Point(74, 9);
			this.comboCategory.Name = "comboCategory";
			this.comboCategory.Size = new System.Drawing.Size(134, 22);
			this.comboCategory.TabIndex = 16;
			this.comboCategory.SelectedIndexChanged += new System.EventHandler(this.comboCategory_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label9.Location = new System.Drawing.Point(9, 11);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(59, 20);
			this.label9.Text = "Kategori";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(121, 123);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Avbryt";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label7.Location = new System.Drawing.Point(9, 71);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(59, 20);
			this.label7.Text = "Antal";
			// 
			// numericUpDown
			// 
			this.numericUpDown.Location = new System.Drawing.Point(74, 69);
			this.numericUpDown.Name = "numericUpDown";
			this.numericUpDown.Size = new System.Drawing.Size(56, 22);
			this.numericUpDown.TabIndex = 3;
			this.numericUpDown.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// comboProducts
			// 
			this.comboProducts.Location = new System.Drawing.Point(74, 41);
			this.comboProducts.Name = "comboProducts";
			this.comboProducts.Size = new System.Drawing.Size(134, 22);
			this.comboProducts.TabIndex = 2;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label6.Location = new System.Drawing.Point(9, 43);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(59, 20);
			this.label6.Text = "Produkt";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(31, 123);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(78, 24);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "Lägg till";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelAddList
			// 
			this.panelAddList.Controls.Add(this.buttonListCancel);
			this.panelAddList.Controls.Add(this.buttonListAdd);
			this.panelAddList.Controls.Add(this.textBoxList);
			this.panelAddList.Controls.Add(this.label10);
			this.panelAddList.Location = new System.Drawing.Point(0, 0);
			this.panelAddList.Name = "panelAddList";
			this.panelAddList.Size = new System.Drawing.Size(233, 62);
			this.panelAddList.Visible = false;
			// 
			// buttonListCancel
			// 
			this.buttonListCancel.Location = new System.Drawing.Point(140, 3);
			this.buttonListCancel.Name = "buttonListCancel";
			this.buttonListCancel.Size = new System.Drawing.Size(72, 20);
			this.buttonListCancel.TabIndex = 3;
			this.buttonListCancel.Text = "Avbryt";
			this.buttonListCancel.Click += new System.EventHandler(this.buttonListCancel_Click);
			// 
			// buttonListAdd
			// 
			this.buttonListAdd.Location = new System.Drawing.Point(140, 29);
			this.buttonListAdd.Name = "buttonListAdd";
			this.buttonListAdd.Size = new System.Drawing.Size(72, 20);
			this.buttonListAdd.TabIndex = 2;
			this.buttonListAdd.Text = "Lägg till";
			this.buttonListAdd.Click += new System.EventHandler(this.buttonListAdd_Click);
			// 
			// textBoxList
			// 
			this.textBoxList.Location = new System.Drawing.Point(13, 28);
			this.textBoxList.Name = "textBoxList";
			this.textBoxList.Size = new System.Drawing.Size(121, 21);
			this.textBoxList.TabIndex = 1;
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label10.Location = new System.Drawing.Point(16, 3);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(100, 18);
			this.label10.Text = "Ny lista";
			// 
			// buttonAddList
			// 
			this.buttonAddList.Location = new System.Drawing.Point(143, 27);
			this.buttonAddList.Name = "buttonAddList";
			this.buttonAddList.Size = new System.Drawing.Size(72, 22);
			this.buttonAddList.TabIndex = 10;
			this.buttonAddList.Text = "Ny..";
			this.buttonAddList.Click += new System.EventHandler(this.buttonAddList_Click);
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label8.Location = new System.Drawing.Point(16, 4);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(100, 20);
			this.label8.Text = "Välj lista";
			// 
			// comboList
			// 
			this.comboList.Location = new System.Drawing.Point(16, 27);
			this.comboList.Name = "comboList";
			this.comboList.Size = new System.Drawing.Size(121, 22);
			this.comboList.TabIndex = 8;
			// 
			// buttonRemove
			// 
			this.buttonRemove.BackColor = System.Drawing.Color.Tomato;
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(164, 236);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(72, 28);
			this.buttonRemove.TabIndex = 3;
			this.buttonRemove.Text = "Ta bort";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.BackColor = System.Drawing.Color.Khaki;
			this.buttonEdit.Location = new System.Drawing.Point(85, 236);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(72, 28);
			this.buttonEdit.TabIndex = 2;
			this.buttonEdit.Text = "Ändra";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// treeOrg
			// 
			this.treeOrg.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.treeOrg.Indent = 25;
			this.treeOrg.Location = new System.Drawing.Point(0, 0);
			this.treeOrg.Name = "treeOrg";
			this.treeOrg.Size = new System.Drawing.Size(239, 230);
			this.treeOrg.TabIndex = 100;
			this.treeOrg.TabStop = false;
			this.treeOrg.GotFocus += new System.EventHandler(this.treeOrg_GotFocus);
			// 
			// buttonAdd
			// 
			this.buttonAdd.BackColor = System.Drawing.Color.LightGreen;
			this.buttonAdd.ContextMenu = this.menuAdd;
			this.buttonAdd.Location = new System.Drawing.Point(7, 236);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(72, 28);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Lägg till";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// menuAdd
			// 
			this.menuAdd.MenuItems.Add(this.menuItem1);
			this.menuAdd.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Produkt";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Kategori";
			// 
			// SmartCart
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.Modes);
			this.KeyPreview = true;
			this.Name = "SmartCart";
			this.Text = "SmartCart";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SmartCart_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SmartCart_KeyDown);
			this.Modes.ResumeLayout(false);
			this.tabInst.ResumeLayout(false);
			this.tabOrdna.ResumeLayout(false);
			this.panelEditProduct.ResumeLayout(false);
			this.AddPanel.ResumeLayout(false);
			this.panelAddProduct.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panelAddList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

			public SmartCart()
			{
				/// Required for windows Form designer support
				
				InitializeComponent();
				// Data must be loaded before any view is built, because the populate and create
				// methods below read configuration, shoplists and productlist.
				this.xmlHandler = new XmlHandler();
				this.configuration = this.xmlHandler.XmlToConfiguration();
				this.shoplists = this.xmlHandler.XmlToShoplists();
				this.productlist = this.xmlHandler.XmlToProductlist();
				this.xmlHandler.XmlToStatistics();
				this.PopulateCategoryCombos();
				// The control lists have to exist before CreateShoppingView, which walks them to
				// remove old rows before adding new ones.
				this.labelname = new List<Label>();
				this.labelamount = new List<Label>();
				this.checkbought = new List<CheckBox>();
				this.icons = new List<PictureBox>();
				this.CreateShoppingView();
				this.CreateOrganizingView();
				// Runs after CreateShoppingView because it selects activeList, which that method
				// sets.
				this.PopulateActiveListCombo();
				this.PopulateStatisticsList();
				// Setting these combos can raise their SelectedIndexChanged handlers, which write
				// the same value back into configuration.
				this.comboLanguage.SelectedItem = this.configuration.language;
				this.comboTextSize.SelectedItem = this.configuration.textSize;
				this.comboAppearance.SelectedItem = this.configuration.appearance;
				this.comboSortBy.SelectedItem = this.configuration.sortBy;
			}

		/// <summary>
		/// Handles the shoppingtab-view.
		/// Empty of labels, then loads color and products.
		/// </summary>
			private void CreateShoppingView()
		{
			// If several lists share the configured name the last one wins, since the loop does
			// not stop at the first match; with no match a new list named tmp is shown but not
			// added to shoplists.
			bool found = false;
			foreach (Shoplist shoplist in this.shoplists)
			{
				if (shoplist.name == this.configuration.activeList)
				{
					this.activeList = shoplist;
					found = true;
				}
			}
			if (!found)
			{
				this.activeList = new Shoplist("tmp");
			}
			// Column layout: icon at x 5, checkbox at 30, right-aligned amount at 55 and name at
			// 85; each row moves top down by the row height.
			int left = 30;
			int top = 5;
			int height;
			float textSize;
			// Text size maps to font points and row height: Liten gives 10 and 16, Normal 12 and
			// 20, any other value 14 and 24. With Normal, three product rows sit at top 5, 25 and
			// 45.
			if (this.configuration.textSize == "Liten")
			{
				textSize = 10;
				height = 16;
			}
			else if(this.configuration.textSize == "Normal")
			{
				textSize = 12;
				height = 20;
			}
			else
			{
				textSize = 14;
				height = 24;
			}

			// The list is sorted before its categories are read, so rows follow the chosen order;
			// any value other than Bokstav uses SortHemkop.
			if (this.configuration.sortBy == "Bokstav")
			{
				this.activeList.SortLetter();
			}
			else
			{
				this.activeList.SortHemkop();
			}

			List<Category> tmpCategories = this.activeList.GetCategories();
			// Old rows are removed from the tab and the tracking lists emptied; without this each
			// rebuild would stack new controls over the previous ones.
			foreach (Label label in this.labelname)
			{
				this.tabHandla.Controls.Remove(label);
			}
			foreach (Label label in this.labelamount)
			{
				this.tabHandla.Controls.Remove(label);
			}
			foreach (CheckBox checkbox in this.checkbought)
			{
				this.tabHandla.Controls.Remove(checkbox);
			}
			foreach (PictureBox picturebox in this.icons)
			{
				this.tabHandla.Controls.Remove(picturebox);
			}


			this.labelname.Clear();
			this.labelamount.Clear();
			this.checkbought.Clear();
			this.icons.Clear();
			foreach (Category category in tmpCategories)
			{
				// The color is stored as comma-separated decimal channels, so "255,200,0" becomes
				// red 255, green 200, blue 0. It needs at least three parts that Convert.ToInt32
				// accepts.
				string[] color = category.color.Split(',');
				List<int> rgb = new List<int>();
				foreach	(string item in color)
				{
					rgb.Add(Convert.ToInt32(item));
				}
				// In Rubriker mode each category gets one header row with its icon and colored
				// name above its products. The icon file is loaded from the icons folder under the
				// program directory.
				if (this.configuration.appearance == "Rubriker")
				{
					PictureBox pb2 = new PictureBox();
					pb2.Image = new Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icons", category.image));
					pb2.Size = new Size(16,16);
					pb2.Location = new Point(left - 25, top);
					pb2.Visible = true;
					this.icons.Add(pb2);
					pb2.Show();

					Label lblname = new Label();
					lblname.Text = category.name;
					lblname.Size = new System.Drawing.Size(140, height);
					lblname.Font = new System.Drawing.Font("Tahoma", textSize, System.Drawing.FontStyle.Bold);
					lblname.Location = new Point(left + 15, top);
					lblname.BackColor = Color.FromArgb(rgb[0], rgb[1], rgb[2]);
					lblname.Visible = true;
					this.labelname.Add(lblname);
					lblname.Show();

					this.tabHandla.Controls.Add(pb2);
					this.tabHandla.Controls.Add(lblname);
					top += height;
				
				}

				foreach (Product product in category.GetProducts())
				{
					CheckBox chkbought = new CheckBox();
					chkbought.Location = new Point(left, top);
					chkbought.Size = new Size(16, height);
					// The checkbox carries the product name in Name and the category name in Tag,
					// which is how CheckBought finds the product again.
					chkbought.Name = product.name;
					chkbought.Tag = category.name;
					chkbought.Checked = product.bought;
					this.checkbought.Add(chkbought);
					chkbought.Show();

					Label lblamount = new Label();
					lblamount.Text = product.amount.ToString();
					lblamount.Size = new Size(25, height);
					lblamount.TextAlign = ContentAlignment.MiddleRight;
					lblamount.Font = new System.Drawing.Font("Tahoma", textSize, System.Drawing.FontStyle.Regular);
					lblamount.Location = new Point(left + 25, top);

					Label lblname = new Label();
					lblname.Text = product.name;
					lblname.Size = new System.Drawing.Size(140, height);
					lblname.Font = new System.Drawing.Font("Tahoma", textSize, System.Drawing.FontStyle.Bold);
					lblname.Location = new Point(left + 55, top);

					// In Ikoner mode no header is drawn; instead every product row gets the
					// category color and its own icon.
					if (this.configuration.appearance == "Ikoner")
					{
						lblamount.BackColor = Color.FromArgb(rgb[0], rgb[1], rgb[2]);
						lblname.BackColor = Color.FromArgb(rgb[0], rgb[1], rgb[2]);

						PictureBox pb = new PictureBox();
						pb.Image = new Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icons", category.image));
						pb.Size = new Size(16,16);
						pb.Location = new Point(left - 25, top);
						pb.Visible = true;
						this.icons.Add(pb);
						pb.Show();
						this.tabHandla.Controls.Add(pb);
					}
					lblamount.Visible = true;
					this.labelamount.Add(lblamount);
					lblamount.Show();
					lblname.Visible = true;
					this.labelname.Add(lblname);
					lblname.Show();
					this.tabHandla.Controls.Add(chkbought);
					this.tabHandla.Controls.Add(lblname);
					this.tabHandla.Controls.Add(lblamount);
					top += height;
				}
			}
		}

		private void CreateOrganizingView()
		{
			// Builds four levels (list, category, product, product info), matching the levels
			// NodeLevel reports and the edit and remove handlers expect.
			this.treeOrg.Nodes.Clear();
			int sn = 0;
			foreach (Shoplist shoplist in this.shoplists)
			{
				this.treeOrg.Nodes.Add(new TreeNode(shoplist.name));
				// The counters index the node just added, which works because Nodes was cleared
				// first and nodes are appended in order.
				TreeNode listNode = this.treeOrg.Nodes[sn];
				int cn = 0;
				foreach (Category category in shoplist.GetCategories())
				{
					listNode.Nodes.Add(new TreeNode(category.name));
					TreeNode categoryNode = listNode.Nodes[cn];
					foreach (Product product in category.GetProducts())
					{
						TreeNode productNode = new TreeNode();
						productNode.Text = product.name;
						TreeNode amountNode = new TreeNode();
						// Info nodes read, for example, "Antal: 3" and "Pris: 12 kr".
						amountNode.Text = "Antal: " + product.amount;
						TreeNode priceNode = new TreeNode();
						priceNode.Text = "Pris: " + product.price + " kr";
						productNode.Nodes.Add(amountNode);
						productNode.Nodes.Add(priceNode);
						categoryNode.Nodes.Add(productNode);
					}
					cn++;
				}
				sn++;
			}
		}

		/// <summary>
		/// Creates and shows the panel with editable Product-info.
		/// </summary>
		private void CreateEditPanel(string shoplist, string category, string product)
		{
			// The names are saved for EditProduct, which runs later from the panel's OK handler.
			this.editShoplist = shoplist;
			this.editCategory = category;
			this.editProduct = product;
			foreach (Shoplist shop in shoplists)
			{
				if (shop.name == shoplist)
				{
					foreach (Category cat in shop.GetCategories())
					{
						if (cat.name == category)
						{
							foreach (Product prod in cat.GetProducts())
							{
								if (prod.name == product)
								{
									// NumericUpDown throws when Value falls outside Minimum and
									// Maximum, and the designer sets no range for these controls,
									// so the amount and price must fit the default 0 to 100. If
									// nothing matches, the controls keep their previous values.
									this.numericEditAmount.Value = prod.amount;
									this.numericEditPrice.Value = prod.price;
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
			// The tree buttons stay disabled until buttonEditEdit_Click or buttonEditCancel_Click
			// enables them again.
			this.buttonEdit.Enabled = false;
			this.buttonRemove.Enabled = false;
			this.buttonAdd.Enabled = false;
			this.panelEditProduct.Show();
		}

		private void PopulateActiveListCombo()
		{
			this.comboActiveList.Items.Clear();
			foreach (Shoplist shop in this.shoplists)
			{
				this.comboActiveList.Items.Add(shop.name);
			}
			// A changed selection here raises comboActiveList_SelectedIndexChanged, which folds
			// checkbox states in and redraws the shopping tab.
			this.comboActiveList.SelectedItem = this.activeList.name;
		}

		/// <summary>
		/// Same as PopulateActiveListCombo but for the list chooser in the add panel, preselecting
		/// the active list.
		/// </summary>
		private void PopulateListCombo()
		{
			this.comboList.Items.Clear();
			foreach (Shoplist shop in this.shoplists)
			{
				this.comboList.Items.Add(shop.name);
			}
			this.comboList.SelectedItem = this.activeList.name;
		}

		private void PopulateCategoryCombos()
		{
			this.comboCategory.Items.Clear();
			this.comboCategory2.Items.Clear();
			foreach (Category cat in this.productlist.GetCategories())
			{
				this.comboCategory.Items.Add(cat.name);
				this.comboCategory2.Items.Add(cat.name);
			}
			// The catalogue must hold at least one category, because its first one becomes the
			// default for new products.
			this.comboCategory2.SelectedItem = this.productlist.GetCategories()[0].name;
		}

		private void PopulateProductCombo()
		{
			this.comboProducts.Items.Clear();
			foreach (Category cat in this.productlist.GetCategories())
			{
				// Only products of the category chosen in comboCategory are offered; with nothing
				// chosen the cast gives null and no category matches.
				if (cat.name == (string)this.comboCategory.SelectedItem)
				{
					foreach (Product prod in cat.GetProducts())
					{
						this.comboProducts.Items.Add(prod.name);
					}
				}
			}
		}

		private void PopulateStatisticsList()
		{
			this.listStatistics.Items.Clear();
			// Each stored year adds twelve lines, one per month, so each year's table must hold
			// the keys "1" to "12"; values are shown as stored.
			foreach (string year in Statistics.years.Keys)
			{
				this.listStatistics.Items.Add("Januari " + year + " = " + Statistics.years[year]["1"]);
				this.listStatistics.Items.Add("Februari " + year + " = " + Statistics.years[year]["2"]);
				this.listStatistics.Items.Add("Mars " + year + " = " + Statistics.years[year]["3"]);
				this.listStatistics.Items.Add("April " + year + " = " + Statistics.years[year]["4"]);
				this.listStatistics.Items.Add("Maj " + year + " = " + Statistics.years[year]["5"]);
				this.listStatistics.Items.Add("Juni " + year + " = " + Statistics.years[year]["6"]);
				this.listStatistics.Items.Add("Juli " + year + " = " + Statistics.years[year]["7"]);
				this.listStatistics.Items.Add("Augusti " + year + " = " + Statistics.years[year]["8"]);
				this.listStatistics.Items.Add("September " + year + " = " + Statistics.years[year]["9"]);
				this.listStatistics.Items.Add("Oktober " + year + " = " + Statistics.years[year]["10"]);
				this.listStatistics.Items.Add("November " + year + " = " + Statistics.years[year]["11"]);
				this.listStatistics.Items.Add("December " + year + " = " + Statistics.years[year]["12"]);
			}
		}

		/// <summary>
		/// For keyboard-shortcuts;
		/// F1 for shoppingmode
		/// F2 for organizingmode
		/// </summary>
		private void SmartCart_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set on the form, so these keys reach the form even when a child
			// control has focus.
			if (e.KeyCode == Keys.F1)
			{
				this.Modes.SelectedIndex = 0;
			}
			if (e.KeyCode == Keys.F2)
			{
				this.Modes.SelectedIndex = 2;
			}
		}

		/// <summary>
		/// Function that returns the NodeLevel of Shoplist, Category, Product and Product-info
		/// 0:		Shoplist
		/// 1:		Category
		/// 2:		Product
		/// 3:		Product-info
		/// </summary>
		/// <param name="node"> 
		/// TreeNode from the Organizerview
		/// </param>
		/// <returns>
		/// Returns the depth of the node
		/// </returns>
		private int NodeLevel(TreeNode node)
		{
			// Counts ancestors: an "Antal" node under a product, category and list gives 3, and a
			// list node gives 0.
			int level = 0;
			while ((node = node.Parent) != null) level++;
			return level;
		}

		/// <summary>
		/// Adds a Shoplist to the organizer-view, if the name isn't already taken.
		/// </summary>
		/// <param name="shoplist">
		/// The name of the Shoplist
		/// </param> 
		private void AddShoplist(string shoplist)
		{
			// Names are compared with ==, so a name differing only in case counts as new; a taken
			// name is ignored without notice.
			bool exist = false;

			foreach (Shoplist shop in this.shoplists)
			{
				if (shop.name == shoplist)
					exist = true;
			}
			if (!exist)
			{
				Shoplist tmpShoplist = new Shoplist(shoplist);
                // The first list created becomes the active list, so the shopping tab has a real
                // list to show.
                if (this.shoplists.Count == 0)
                {
                    this.configuration.activeList = tmpShoplist.name;
                    this.activeList = tmpShoplist;
                    this.PopulateActiveListCombo();
                    this.PopulateListCombo();
                }
				this.shoplists.Add(tmpShoplist);
			}
		}

		/// <summary>
		/// Adds a Product to the organizer-view
		/// </summary>
		/// <param name="shoplist">
		/// The name of the Shoplist to add to
		/// </param> 
		/// <param name="category">
		/// The name of the Category to add to, creates the Category for the Shoplist if it doesn't exists.
		/// </param>
		/// <param name="product">
		/// The name of the Product to add to
		/// </param> 
		/// <param name="amount">
		/// The amount of the Product to add to
		/// </param>
		private void AddProduct(string shoplist, string category, string product, string amount)
		{
			// The product must exist in the catalogue under the given category; otherwise nothing
			// is added.
			foreach (Category cat in this.productlist.GetCategories())
			{
				if (cat.name == category)
				{
					foreach (Product prod in cat.GetProducts())
					{
						if (prod.name == product)
						{
							foreach(Shoplist shop in shoplists)
							{
								if (shop.name == shoplist)
								{
									bool catFound = false;
									foreach (Category c in shop.GetCategories())
									{
										if (c.name == category)
										{
											catFound = true;
											break;
										}
									}
									// A category missing from the list is created there with the
									// catalogue category's color, position and image.
									if(!catFound)
									{
										Category cat2 = new Category(cat.name, cat.color, cat.position.ToString(), cat.image);
										shop.AddCategory(cat2);
									}
									bool prodFound = false;
									foreach (Category c in shop.GetCategories())
									{
										if (c.name == category)
										{
											foreach (Product p in c.GetProducts())
											{
												if (p.name == product)
												{
													prodFound = true;
													break;
												}
											}
											break;
										}
									}
									// A product already in the list is left alone and keeps its
									// amount.
									if(!prodFound)
									{
										foreach (Category c in shop.GetCategories())
										{
											if (c.name == category)
											{
												// The catalogue's Product object is passed in, and
												// the amount is then set on the entry found by name,
												// so "3" from the add panel becomes 3.
												c.AddProduct(prod);
												foreach (Product p in c.GetProducts())
												{
													if (p.name == product)
													{
														p.amount = Convert.ToInt32(amount);
													}											
												}
												break;
											}
										}
									}
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Edits a product in the organizer-view
		/// </summary>
		/// <param name="amount">
		/// The new amount of the Product
		/// </param>
		/// <param name="price">
		/// The new price of the Product
		/// </param>
		private void EditProduct(string amount, string price)
		{
			// Uses the names stored by CreateEditPanel; the decimal strings from the numeric
			// controls, such as "4", are parsed as integers.
			foreach (Shoplist shop in this.shoplists)
			{
				if (shop.name == this.editShoplist)
				{
					foreach (Category cat in shop.GetCategories())
					{
						if (cat.name == this.editCategory)
						{
							foreach (Product prod in cat.GetProducts())
							{
								if (prod.name == this.editProduct)
								{
									prod.amount = System.Convert.ToInt32(amount);
									prod.price = System.Convert.ToInt32(price);
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
			// Cleared so that a later call without a new CreateEditPanel matches nothing.
			this.editShoplist = null;
			this.editCategory = null;
			this.editProduct = null;
		}

		/// <summary>
		/// Deletes a Product from the organizer-view
		/// </summary>
		/// <param name="shoplist">
		/// The name of the Shoplist to remove from
		/// </param> 
		/// <param name="category">
		/// The name of the Category to remove from
		/// </param>
		/// <param name="product">
		/// The name of the Product to remove
		/// </param> 
		private void DeleteProduct(string shoplist, string category, string product)
		{
			// Placeholder so the variable is assigned before the DeleteProduct call; it is
			// replaced by the matching product when one exists.
			Product tmpProduct = new Product("tmp", "0", "false", "0");
			foreach (Shoplist shop in this.shoplists)
			{
				if (shop.name == shoplist)
				{
					foreach (Category cat in shop.GetCategories())
					{
						if (cat.name == category)
						{
							foreach (Product prod in cat.GetProducts())
							{
								if (prod.name == product)
								{
									tmpProduct = prod;
									break;
								}
							}
							cat.DeleteProduct(tmpProduct);
							break;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Deletes a Category from the organizer-view
		/// </summary>
		/// <param name="shoplist">
		/// The name of the Shoplist to remove from
		/// </param> 
		/// <param name="category">
		/// The name of the Category to remove
		/// </param>
		private void DeleteCategory(string shoplist, string category)
		{
			// Placeholder so the variable is assigned before the DeleteCategory call; it is
			// replaced by the matching category when one exists.
			Category tmpCategory = new Category("tmp", "0,0,0", "0", "tmp");
			foreach (Shoplist shop in this.shoplists)
			{
				if (shop.name == shoplist)
				{
					foreach (Category cat in shop.GetCategories())
					{
						if (cat.name == category)
						{
							tmpCategory = cat;
							break;
						}
					}
					shop.DeleteCategory(tmpCategory);
					break;
				}
			}
		}

		/// <summary>
		/// Deletes a Shoplist from the organizer-view
		/// </summary>
		/// <param name="shoplist">
		/// The name of the Shoplist to remove
		/// </param> 
		private void DeleteShoplist(string shoplist)
		{
			Shoplist tmpShoplist = new Shoplist("tmp");
			foreach (Shoplist shop in this.shoplists)
			{
				if (shop.name == shoplist)
				{
					tmpShoplist = shop;
					break;
				}
			}
			shoplists.Remove(tmpShoplist);
			// After removal, the first remaining list becomes the configured active list, or an
			// empty name when none remain; CreateShoppingView resolves that name on its next run.
			if (shoplists.Count > 0)
				this.configuration.activeList = this.shoplists[0].name;
			else
				this.configuration.activeList = "";
		}

		/// <summary>
		/// Adds a Product to the list of attainable products
		/// </summary>
		/// <param name="category">
		/// The name of the Category to add to 
		/// </param>
		/// <param name="product">
		/// The name of the Product to add
		/// </param>
		private void AddNewProduct(string category, string product)
		{
			// Adds to the catalogue, not to a shopping list; a name already in the category is
			// skipped, and an unknown category adds nothing.
			foreach (Category cat in this.productlist.GetCategories())
			{
				if (cat.name == category)
				{
					bool found = false;
					foreach (Product prod in cat.GetProducts())
					{
						if (prod.name == product)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						Product tmpProduct = new Product(product, "0", "false", "0");
						cat.AddProduct(tmpProduct);
					}
					break;
				}
				
			}
			// Refreshes the product chooser so the new name shows when its category is the one
			// selected.
			this.PopulateProductCombo();
		}

		/// <summary>
		/// Checks if products in the shopping-mode is bought or if they're put back again.
		/// Rebuilds the statistics if products are added.
		/// </summary>
		private void CheckBought()
		{
			Statistics.checkStatYear();
			// The checkboxes belong to the rows last drawn for activeList, so this must run before
			// activeList changes or the rows are rebuilt.
			foreach (CheckBox checkbox in this.checkbought)
			{
				if (checkbox.Checked)
				{
					foreach (Category category in this.activeList.GetCategories())
					{
						if (category.name == checkbox.Tag.ToString())
						{
							foreach (Product product in category.GetProducts())
							{
								if (checkbox.Name == product.name)
								{
									// Only changes of state touch statistics. Checking an unbought
									// product with price 12 and amount 3 adds 36, unchecking it
									// later subtracts the current price times amount, and repeated
									// calls with no change add nothing.
									if (!product.bought)
									{
										Statistics.AddValue(product.price * product.amount);
									}
									product.bought = true;
								}
							}
						}
					}
				}
				else
				{
					foreach (Category category in this.activeList.GetCategories())
					{
						if (category.name == checkbox.Tag.ToString())
						{
							foreach (Product product in category.GetProducts())
							{
								if (checkbox.Name == product.name)
								{
									if (product.bought)
									{
										Statistics.AddValue(-(product.price * product.amount));
									}
									product.bought = false;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Focusing the tree enables edit and remove, which act on its selected node.
		/// </summary>
		private void treeOrg_GotFocus(object sender, System.EventArgs e)
		{
			this.buttonRemove.Enabled = true;
			this.buttonEdit.Enabled = true;
		}

		/// <summary>
		/// Focus on the tab control is the refresh point for the shopping and settings tabs, and
		/// settings chosen earlier take effect here. CheckBought goes before CreateShoppingView so
		/// checkbox states are kept before the rows are replaced.
		/// </summary>
		private void Modes_GotFocus(object sender, System.EventArgs e)
		{
			this.buttonRemove.Enabled = false;
			this.buttonEdit.Enabled = false;
			this.PopulateActiveListCombo();
			this.CheckBought();
			this.CreateShoppingView();
			this.PopulateStatisticsList();
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = this.treeOrg.SelectedNode;
			if (tn != null)
			{
				int level = this.NodeLevel(tn);
				// Product and info nodes both edit the product; for an info node one more Parent
				// step reaches it. Lists and categories cannot be edited.
				if (level == 2)
				{
					this.CreateEditPanel(tn.Parent.Parent.Text, tn.Parent.Text, tn.Text);
				}
				else if (level == 3)
				{
					this.CreateEditPanel(tn.Parent.Parent.Parent.Text, tn.Parent.Parent.Text, tn.Parent.Text);
				}
			}
		}
		
		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = this.treeOrg.SelectedNode;
			if (tn != null)
			{
				int level = this.NodeLevel(tn);
				bool shouldDelete = false;
				// Info nodes at level 3 are not removable; the tree node is removed directly
				// instead of rebuilding the tree.
				if (level == 2)
				{
					this.DeleteProduct(tn.Parent.Parent.Text, tn.Parent.Text, tn.Text);
					shouldDelete = true;
				}
				else if (level == 1)
				{
					this.DeleteCategory(tn.Parent.Text, tn.Text);
					shouldDelete = true;
				}
				else if (level == 0)
				{
					this.DeleteShoplist(tn.Text);
					shouldDelete = true;
				}
				if (shouldDelete)
					tn.Remove();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.buttonEdit.Enabled = true;
			this.buttonAdd.Enabled = true;
			this.buttonRemove.Enabled = true;
			this.AddPanel.Hide();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// All three choices are required; otherwise the panel stays open.
			if (this.comboList.SelectedItem != null && this.comboCategory.SelectedItem != null && this.comboProducts.SelectedItem != null)
			{
				this.AddProduct(this.comboList.SelectedItem.ToString(), 
									this.comboCategory.SelectedItem.ToString(), 
									this.comboProducts.SelectedItem.ToString(), 
									this.numericUpDown.Value.ToString());
				// The tree is rebuilt so the new product, and any category created for it, appear.
				this.CreateOrganizingView();
				this.buttonEdit.Enabled = true;
				this.buttonAdd.Enabled = true;
				this.buttonRemove.Enabled = true;
				this.AddPanel.Hide();
			}
        }
		
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// The list chooser is refreshed on each opening so lists added since the last one are
			// offered.
			this.PopulateListCombo();
			this.buttonEdit.Enabled = false;
			this.buttonAdd.Enabled = false;
			this.buttonRemove.Enabled = false;
			this.AddPanel.Show();
		}

		private void buttonAddList_Click(object sender, System.EventArgs e)
		{
			this.panelAddList.Show();
			// panel2 is disabled while a sub-panel is open so it cannot be used underneath it.
			this.panel2.Enabled = false;
		}

		private void buttonListCancel_Click(object sender, System.EventArgs e)
		{
			this.panelAddList.Hide();
			this.panel2.Enabled = true;
		}

		private void buttonListAdd_Click(object sender, System.EventArgs e)
		{
			// An empty name is refused; the tree is rebuilt so the new list shows as a top node.
			if (this.textBoxList.Text.Length > 0)
			{
				this.AddShoplist(this.textBoxList.Text);
				this.PopulateListCombo();
				this.panelAddList.Hide();
				this.panel2.Enabled = true;
				this.CreateOrganizingView();
			}
		}

		private void buttonAddProduct_Click(object sender, System.EventArgs e)
		{
			this.panelAddProduct.Show();
			this.panel2.Enabled = false;
		}

		private void buttonProductCancel_Click(object sender, System.EventArgs e)
		{
			this.panelAddProduct.Hide();
			this.panel2.Enabled = true;
		}

		private void buttonProductAdd_Click(object sender, System.EventArgs e)
		{
			// Both a category and a non-empty name are needed; otherwise the sub-panel stays open.
			if (this.comboCategory2.SelectedItem != null && this.textBoxProduct.Text.Length > 0)
			{
				this.AddNewProduct(this.comboCategory2.SelectedItem.ToString(), this.textBoxProduct.Text);
				this.panelAddProduct.Hide();
				this.panel2.Enabled = true;
			}
		}

		private void comboCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.PopulateProductCombo();
		}

		private void comboActiveList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// States are folded into the old list before activeList switches, since the checkboxes
			// still belong to it.
			this.CheckBought();
			foreach(Shoplist shop in this.shoplists)
			{
				if(shop.name == this.comboActiveList.SelectedItem.ToString())
				{
					this.activeList = shop;
					this.configuration.activeList = this.comboActiveList.SelectedItem.ToString();
				}
			}
			this.CreateShoppingView();
		}

		private void comboLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// These setting handlers only store the choice; the shopping tab picks it up at its
			// next rebuild.
			this.configuration.language = this.comboLanguage.SelectedItem.ToString();
		}

		private void comboTextSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.configuration.textSize = this.comboTextSize.SelectedItem.ToString();
		}

		private void comboAppearance_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.configuration.appearance = this.comboAppearance.SelectedItem.ToString();
		}

		private void comboSortBy_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.configuration.sortBy = this.comboSortBy.SelectedItem.ToString();
		}

		private void buttonEditCancel_Click(object sender, System.EventArgs e)
		{
			this.buttonEdit.Enabled = true;
			this.buttonAdd.Enabled = true;
			this.buttonRemove.Enabled = true;
			this.panelEditProduct.Hide();
		}

		private void buttonEditEdit_Click(object sender, System.EventArgs e)
		{
			// EditProduct must run before the tree is rebuilt so the new amount and price appear.
			this.EditProduct(this.numericEditAmount.Value.ToString(), this.numericEditPrice.Value.ToString());
			this.buttonEdit.Enabled = true;
			this.buttonAdd.Enabled = true;
			this.buttonRemove.Enabled = true;
			this.CreateOrganizingView();
			this.panelEditProduct.Hide();
		}
		private void SmartCart_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// CheckBought runs first so checkbox changes since the last refresh reach products and
			// statistics before they are saved.
			this.CheckBought();
			this.xmlHandler.ConfigurationToXml(this.configuration);
			this.xmlHandler.ShoplistsToXml(this.shoplists);
			this.xmlHandler.StatisticsToXml();
			this.xmlHandler.ProductlistToXml(this.productlist);
		}
	}
}
