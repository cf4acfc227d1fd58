/*
 * Displays and edits one stage of one pass in a Project: a vessel count, up to five element rows
 * (each with a length box, a product combo box and plus/minus buttons) and flow lines drawn on its
 * canvas. setProject binds the control to a pass and stage index, fills row 1 from the model and
 * calls addElement for each further element. setCanvas must be called too, because every add or
 * remove of an element or stage only changes the Project lists and then calls clearControls on
 * that canvas; rows are never removed in place. Field edits write straight into the shared Project
 * and usually raise onElementClicked. Handlers recover pass and stage indices by parsing this
 * control's Name and row numbers from child names, so those naming patterns must hold.
 */
using DrawingPanel;
using QPlusLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;

namespace DesignCanvas.Views
{
    /// <summary>
    /// Interaction logic for ucStage.xaml
    /// </summary>  
    public partial class ucStage : UserControl
    {
        /// <summary>
        /// Colour for the horizontal flow lines; it is set to RGB(0,197,246) in the constructor,
        /// and drawLine and drawPermeateLine share it.
        /// </summary>
        SolidColorBrush _blueBrush = new SolidColorBrush();
        /// <summary>
        /// Field initialisers run before the constructor body, and File.ReadAllText throws when the
        /// file is absent, so this file must exist for the control to be created at all.
        /// </summary>
        private string defaultLang = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\lang\\default\\default.txt");
        private XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Source of the localised combo box titles; setLanguage reads it only if it exists,
        /// otherwise every title below stays an empty string.
        /// </summary>
        private string _langFileName = AppDomain.CurrentDomain.BaseDirectory + "\\lang\\default\\ComboboxTitles.xml";
        private string _selectModel = string.Empty;
        private string _seawaterTitle = string.Empty;
        private string _brackishTitle = string.Empty;
        private string _nfTitle = string.Empty;
        private string _uhproTitle = string.Empty;
        private string _addNewtitle = string.Empty;
        private string _only8max = string.Empty;
        public ucArrowBlueTop _arrowUp = new ucArrowBlueTop();


        public double _arrowStageX = 0;
        public double _arrowStageY = 0;
        public delegate void addNewElementHandler(string name);
        /// <summary>
        /// Number of element rows on screen. It starts at 1 because row 1 (txtLength_1,
        /// cbElement_1) comes from XAML; addElement increments it before building a row and uses it
        /// as that row's 1-based suffix in control names.
        /// </summary>
        private int _elementCount = 1;

        /// <summary>
        /// Position of this stage in _Project.passList[_passIndex].StageList; set by setProject and
        /// used by the drawing, blink and edit handlers.
        /// </summary>
        private int _passIndex = 0;
        private int _stageIndex = 0;

        /// <summary>
        /// Length boxes in row order, with index 0 always txtLength_1; lengthCheckForRed colours
        /// every entry.
        /// </summary>
        List<TextBox> txtLengthList = new List<TextBox>();

        public Project _Project;
        /// <summary>
        /// setLanguage runs after InitializeComponent because it writes cbElement_1.Text, which
        /// must already exist. Both pressure controls start hidden; setProject shows them only when
        /// the stage has a positive back or boost pressure.
        /// </summary>
        public ucStage()
        {
            this.InitializeComponent();
            setLanguage();
            ucBackPressure.Visibility = Visibility.Hidden;
            ucPressure.Visibility = Visibility.Hidden;

            _blueBrush.Color = Color.FromRgb(0, 197, 246);

            this.SizeChanged += UcStage_SizeChanged;           
        }

        /// <summary>
        /// Reads seven attributes from the lanStrings/lang node. Each must be present, since the
        /// indexer result is dereferenced directly; the select-product text also becomes row 1's
        /// placeholder.
        /// </summary>
        private void setLanguage()
        {
            if (System.IO.File.Exists(_langFileName))
            {
                _xdoc.Load(_langFileName);
                var node = _xdoc.SelectSingleNode("lanStrings/lang");

                _selectModel = node.Attributes["SelectProduct"].Value.ToString();
                _seawaterTitle = node.Attributes["SeawaterROElement"].Value.ToString();
                _brackishTitle = node.Attributes["BrackishROElement"].Value.ToString();
                _nfTitle = node.Attributes["NFElement"].Value.ToString();
                _uhproTitle = node.Attributes["UHPROElement"].Value.ToString();
                _addNewtitle = node.Attributes["AddNewElement"].Value.ToString();
                _only8max = node.Attributes["OnlyMax8Permitted"].Value.ToString();
                cbElement_1.Text = _selectModel;
            }

        }

        /// <summary>
        /// Runs on every resize. The back-pressure control is first centred vertically in
        /// centerPanel (height 120 with a 24-high control gives top 48), and only then are the
        /// lines drawn, because both drawing methods take their y from ucBackPressure.Margin.Top +
        /// 12.
        /// </summary>
        private void UcStage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double top = centerPanel.ActualHeight / 2 - ucBackPressure.ActualHeight / 2;
            ucBackPressure.Margin = new Thickness(ucBackPressure.Margin.Left, top, ucBackPressure.Margin.Right, ucBackPressure.Margin.Bottom);
            drawLine();
            drawPermeateLine();
        }

        /// <summary>
        /// Adds flow graphics to stage_cv: a vertical line and down arrow below the canvas at x =
        /// 200, then a horizontal blue line leaving the right edge. Its shape depends on where this
        /// control sits on its parent canvas.
        /// </summary>
        private void drawLine()
        {
            // Permeate 부분 보여줌
            Line line = new Line();
            line.X1 = 200;
            line.X2 = 200;
            line.Y1 = stage_cv.ActualHeight + 6;
            line.Y2 = stage_cv.ActualHeight + 100;
            SolidColorBrush myBrush = new SolidColorBrush();                                    
            myBrush.Color = Color.FromRgb(211, 202, 102);
            line.StrokeThickness = 3;            
            line.Stroke = myBrush;
      
            this.stage_cv.Children.Add(line);
            ucArrowYellowBottom arrow = new ucArrowYellowBottom();
            arrow.Width = 7;
            arrow.Height = 27;
            this.stage_cv.Children.Add(arrow);
            // The arrow is 7 wide, so its left is 200 - 3.5 = 196.5, centring it on the line; its
            // top at canvas height + 65 places it on the lower part of the line, which spans +6 to
            // +100.
            Canvas.SetLeft(arrow, line.X1 - arrow.Width / 2);

            Canvas.SetTop(arrow, stage_cv.ActualHeight + 65);

            // A stage placed at parent top 96 gets a straight 210-long line with a right arrow;
            // any other position gets the bent polyline below.
            if (Canvas.GetTop(this) == 96)
            {
                Line line2 = new Line();
                line2.X1 = stage_cv.ActualWidth;
                line2.X2 = stage_cv.ActualWidth + 210;
                line2.Y1 = ucBackPressure.Margin.Top + 12;
                line2.Y2 = ucBackPressure.Margin.Top + 12;
                line2.StrokeThickness = 3;
                line2.Stroke = _blueBrush;
                this.stage_cv.Children.Add(line2);
                ucArrowBlueRight arrow2 = new ucArrowBlueRight();
                arrow2.Width = 27;
                arrow2.Height = 7;
                this.stage_cv.Children.Add(arrow2);
                // The left uses only the 210 span: 210 + 210 / 2 = 315, whatever the canvas width
                // is.
                Canvas.SetLeft(arrow2, line2.X2 - line2.X1 + (line2.X2 - line2.X1) / 2);
                Canvas.SetTop(arrow2, line2.Y1 - arrow2.Height / 2);
            }
            else
            {
                // Runs right 101 units from the canvas edge at the back-pressure height, then
                // vertically to y = len.
                Polyline myPolyline = new Polyline();
                myPolyline.Stroke = _blueBrush;
                myPolyline.StrokeThickness = 3;
                Point point1 = new Point(stage_cv.ActualWidth, ucBackPressure.Margin.Top + 12);
                Point point2 = new Point(stage_cv.ActualWidth + 101, ucBackPressure.Margin.Top + 12);
                // len is 131 minus this control's Canvas top. For a stage at top 250, len = 96 -
                // 250 + 35 = -119, so the segment rises above the stage's own canvas toward the
                // row at parent y 131.
                double len = 96 - Canvas.GetTop(this) + 35;
                Point point3 = new Point(stage_cv.ActualWidth + 101, len);

                PointCollection myPointCollection = new PointCollection();
                myPointCollection.Add(point1);
                myPointCollection.Add(point2);
                myPointCollection.Add(point3);

                myPolyline.Points = myPointCollection;
                this.stage_cv.Children.Add(myPolyline);

            }          

        }
        
        /// <summary>
        /// Only the first stage of a pass after the first one gets a blue line from x = -300 to the
        /// canvas's left edge, at the same height as the outgoing line.
        /// </summary>
        private void drawPermeateLine()
        {
            if (_passIndex > 0 && _stageIndex == 0)
            {
                Line line2 = new Line();
                line2.X1 = -300;
                line2.Y1 = ucBackPressure.Margin.Top + 12;
                line2.X2 = 0;
                line2.Y2 = ucBackPressure.Margin.Top + 12;
                line2.StrokeThickness = 3;
                line2.Stroke = _blueBrush;
                this.stage_cv.Children.Add(line2);
            }
  
        }

        /// <summary>
        /// Adds row _elementCount (after the increment) below the existing rows. The length text
        /// comes from the project's element at index _elementCount - 1, not from the arguments, so
        /// setProject must already have set _Project and the indices; elementName chooses whether
        /// the combo box is filled now.
        /// </summary>
        public void addElement(string number, string elementNumber, string elementName)
        {
            _elementCount++;
            TextBox txtLength = new TextBox();
            txtLength.FontSize = 12;
            txtLength.FontFamily = new FontFamily("Segoe UI");
            txtLength.Name = string.Format("txtLength_{0}", _elementCount.ToString());
            txtLength.Height = 19;
            txtLength.Width = 35;
            txtLength.HorizontalContentAlignment = HorizontalAlignment.Right;
            txtLength.Text = _Project.passList[_passIndex].StageList[_stageIndex].ElementList[_elementCount - 1].Length.ToString();
            txtLength.LostFocus += txtLenth_1_LostFocus;
            txtLength.PreviewMouseLeftButtonUp += Txt_PreviewMouseLeftButtonUp;
            txtLength.PreviewMouseLeftButtonDown += TxtLength_1_PreviewMouseLeftButtonDown;
            stage_cv.Children.Add(txtLength);
            Canvas.SetLeft(txtLength, 55);
            // Equivalent to 21 * n + 6, meaning rows 19 high with a 2-unit gap below 27 for row 1:
            // row 2 sits at 48, row 3 at 69, row 5 at 111.
            int top = 27 + (_elementCount * 19) - 19 + (_elementCount * 2) - 2;
            Canvas.SetTop(txtLength, top);
            txtLengthList.Add(txtLength);

            ComboBox cbElement = new ComboBox();
            cbElement.Name = String.Format("cbElement_{0}", _elementCount.ToString());
            cbElement.Height = 19;
            cbElement.Width = 125;
            cbElement.FontSize = 11;
            // Being editable yet read-only lets Text show the grey placeholder while nothing is
            // selected, and the user cannot type free text.
            cbElement.Text = _selectModel;
            cbElement.Foreground = System.Windows.Media.Brushes.Gray;

            cbElement.PreviewMouseLeftButtonDown+= cbElement_1_PreviewMouseDown;
            cbElement.SelectionChanged += Cb_SelectionChanged;
            cbElement.IsEditable = true;
            cbElement.IsReadOnly = true;
            stage_cv.Children.Add(cbElement);
            Canvas.SetLeft(cbElement, 95);
            Canvas.SetTop(cbElement, top);

            bool isbefore = false;
            // With an empty product name the combo box stays empty here;
            // cbElement_1_PreviewMouseDown fills it on the first click because it checks for zero
            // items.
            if (elementName != string.Empty)
            {
                isbefore = true;
                ComboBoxItem seawaterHeader = new ComboBoxItem();
                seawaterHeader.Content = "Seawater RO Elements";
                seawaterHeader.Content = _seawaterTitle;
                seawaterHeader.FontWeight = FontWeights.Bold;
                seawaterHeader.FontSize = 12;
                seawaterHeader.IsEnabled = false;
                cbElement.Items.Add(seawaterHeader);
                var seawaterProducts = from x in _Project.editProductList where x.waterType == WaterType.SEA_WATER orderby x.No select x;
                foreach (var product in seawaterProducts)
                {
                    cbElement.Items.Add(product.productsName);
                    if (product.productsName == elementName)
                    {
                        // The group headers are disabled ComboBoxItems, so only plain name strings
                        // are selectable. If a name appears in more than one group, the last match
                        // wins the selection.
                        cbElement.SelectedIndex = cbElement.Items.Count - 1;
                    }

                }
                ComboBoxItem brackishHeader = new ComboBoxItem();
                brackishHeader.Content = "Brackish RO Elements";
                brackishHeader.Content = _brackishTitle;
                brackishHeader.FontWeight = FontWeights.Bold;
                brackishHeader.FontSize = 12;
                brackishHeader.IsEnabled = false;
                cbElement.Items.Add(brackishHeader);
                var brackishProducts = from x in _Project.editProductList where x.waterType == WaterType.BRACKISH orderby x.No select x;
                foreach (var product in brackishProducts)
                {
                    cbElement.Items.Add(product.productsName);
                    if (product.productsName == elementName)
                    {
                        cbElement.SelectedIndex = cbElement.Items.Count - 1;
                    }

                }
                ComboBoxItem nfHeader = new ComboBoxItem();
                nfHeader.Content = _nfTitle;
                nfHeader.FontWeight = FontWeights.Bold;
                nfHeader.FontSize = 12;
                nfHeader.IsEnabled = false;
                cbElement.Items.Add(nfHeader);
                var nfProducts = from x in _Project.editProductList where x.waterType == WaterType.NF orderby x.No select x;
                foreach (var product in nfProducts)
                {
                    cbElement.Items.Add(product.productsName);
                    if (product.productsName == elementName)
                    {
                        cbElement.SelectedIndex = cbElement.Items.Count - 1;
                    }

                }
                ComboBoxItem uhproHeader = new ComboBoxItem();
                uhproHeader.Content = _uhproTitle;
                uhproHeader.FontWeight = FontWeights.Bold;
                uhproHeader.FontSize = 12;
                uhproHeader.IsEnabled = false;
                cbElement.Items.Add(uhproHeader);
                var uhproProducts = from x in _Project.editProductList where x.waterType == WaterType.UHPRO orderby x.No select x;
                foreach (var product in uhproProducts)
                {
                    cbElement.Items.Add(product.productsName);
                    if (product.productsName == elementName)
                    {
                        cbElement.SelectedIndex = cbElement.Items.Count - 1;
                    }

                }

                // This item is always last; Cb_SelectionChanged treats selecting the last index as
                // a request to add a new element.
                ComboBoxItem addNewItem = new ComboBoxItem();
                addNewItem.Content = "Add New Element..";
                addNewItem.Content = _addNewtitle;
                addNewItem.FontWeight = FontWeights.Bold;
                addNewItem.FontSize = 12;
                addNewItem.MouseDown += BtnAddNewElement_MouseDown;
                cbElement.Items.Add(addNewItem);                
                cbElement.SelectionChanged += Cb_SelectionChanged;

                
            }

            ucbtnAddElement elementPlus1 = new ucbtnAddElement();
            elementPlus1.Name = String.Format("elementPlus_{0}", _elementCount.ToString());
            elementPlus1.changeImageToPlus();
            elementPlus1.Width = 13;
            elementPlus1.Height = 13;
            elementPlus1.PreviewMouseLeftButtonDown += elementPlus_1_PreviewMouseLeftButtonDown;
            stage_cv.Children.Add(elementPlus1);
            // Registering in stage_cv's name scope lets the next addElement call find this row's
            // buttons by name and change them.
            this.stage_cv.RegisterName(elementPlus1.Name, elementPlus1);
            Canvas.SetLeft(elementPlus1, 222);
            Canvas.SetTop(elementPlus1, top);

            ucBtnRemoveElement elementMinus1 = new ucBtnRemoveElement();
            elementMinus1.Name = String.Format("elementMinus_{0}", _elementCount.ToString());
            elementMinus1.PreviewMouseLeftButtonDown += Btn2_PreviewMouseLeftButtonDown;
            elementMinus1.Width = 13;
            elementMinus1.Height = 13;
            stage_cv.Children.Add(elementMinus1);
            this.stage_cv.RegisterName(elementMinus1.Name, elementMinus1);
            Canvas.SetLeft(elementMinus1, 238);
            Canvas.SetTop(elementMinus1, top);
            // A row with a product shows a plus and a minus. A row without one shows only its plus
            // button switched to the minus image, which elementPlus_1_PreviewMouseLeftButtonDown
            // treats as "remove this row".
            if (isbefore==true)
            {
                elementPlus1.Visibility = Visibility.Visible;
                elementMinus1.Visibility = Visibility.Visible;
            }
            else {
                elementPlus1.changeImageToMinus();
                elementPlus1.Visibility = Visibility.Visible;
                elementMinus1.Visibility = Visibility.Hidden;
            }
            // The previous row loses its add role: its plus becomes a minus and its minus is
            // hidden, so only the newest row offers an add. If a lookup returns null, the call on
            // it throws and the empty catch absorbs it.
            try
            {
                ucbtnAddElement btnPrevPlus = (ucbtnAddElement)stage_cv.FindName(String.Format("elementPlus_{0}", (_elementCount - 1).ToString()));
                btnPrevPlus.changeImageToMinus();
                ucBtnRemoveElement btnPrevMinus = (ucBtnRemoveElement)stage_cv.FindName(String.Format("elementMinus_{0}", (_elementCount - 1).ToString()));

                btnPrevMinus.Visibility = Visibility.Hidden;
            }
            catch
            {
            }

            // Five rows is the limit (updateMyHiehgt and the plus handler stop at 5 as well), so
            // the fifth row shows no add option.
            if (_elementCount == 5)
            {
                elementPlus1.changeImageToMinus();
                elementMinus1.Visibility = Visibility.Hidden;
            }



        }



        /// <summary>
        /// Selecting on mouse-up makes a click replace the whole value rather than place the caret.
        /// </summary>
        private void Txt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            txt.SelectAll();

        }

        /// <summary>
        /// Relabels the vessel-count label, the length label and the add-stage button from the
        /// given language node.
        /// </summary>
        internal void setLanguageNode(XmlNode node)
        {
            LanguageSupporter.changeText(lbl_ofPV, node, "Main_Diagram_1stPass_PressureVesselNumber");
            LanguageSupporter.changeText(lbl_Length, node, "Main_Diagram_1stPass_PressureVesselLength");
            LanguageSupporter.changeText(btn_addStage, node, "Main_Diagram_1stPass_AddStage2");


        }

        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Removes the element for this minus button from the model. The control Name must look
        /// like "pass0_stage1": stripping "pass" and "stage" leaves "0_1", giving pass 0 and stage
        /// 1.
        /// </summary>
        private void Btn2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {           
            ucBtnRemoveElement element = (ucBtnRemoveElement)sender;
            string[] p1Vs2 = this.Name.Replace("pass", string.Empty).Replace("stage", string.Empty).Split('_');
            int passIndex = int.Parse(p1Vs2[0]);
            int Vssindex = int.Parse(p1Vs2[1]);

            // "elementMinus_3" yields "3", so element index 2 is removed.
            string productindex = element.Name.Split('_')[1];
            _Project.passList[passIndex].StageList[Vssindex].ElementList.RemoveAt(int.Parse(productindex) - 1);
            // Rows are not removed here; the canvas given to setCanvas is told through
            // clearControls.
            _canvas.clearControls();
        }

        /// <summary>
        /// Raised with this control's Name when the trailing add-new item is chosen in any row's
        /// combo box.
        /// </summary>
        public event addNewElementHandler onAddNEwElementClicked;

        /// <summary>
        /// Copies the chosen product's number, name, rejection and element size into the matching
        /// element and marks the project changed. The row comes from the combo box name:
        /// "cbElement_2" gives index 1.
        /// </summary>
        private void Cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string[] p1Vs2 = this.Name.Replace("pass", string.Empty).Replace("stage", string.Empty).Split('_');
            int passIndex = int.Parse(p1Vs2[0]);
            int Vssindex = int.Parse(p1Vs2[1]);
            ComboBox cb = (ComboBox)sender;
            int productindex = int.Parse(cb.Name.Split('_')[1]) - 1;
            // Items are plain strings for products, so ToString gives the product name used in the
            // lookup below.
            string selectedProductName = cb.Items[cb.SelectedIndex].ToString();

            // The early return happens only when a subscriber exists; otherwise execution
            // continues into the name lookup.
            if (cb.SelectedIndex == (cb.Items.Count - 1))
            {
                if(onAddNEwElementClicked!=null)
                {
                    onAddNEwElementClicked(this.Name);
                    return;
                }                
            }

            // First() requires the selected name to exist in editProductList; the fields are
            // copied, not linked, so later changes to the product list do not reach this element.
            var q = from x in _Project.editProductList where x.productsName == selectedProductName select x;
            _Project.passList[passIndex].StageList[Vssindex].ElementList[productindex].ProductNumebr = q.First().No;
            _Project.passList[passIndex].StageList[Vssindex].ElementList[productindex].ProductName = q.First().productsName;
            _Project.passList[passIndex].StageList[Vssindex].ElementList[productindex].Rejection_percent = q.First().rejection;
            _Project.passList[passIndex].StageList[Vssindex].ElementList[productindex].ElementSize = q.First().elementSize;

            _Project.dataChanged = true;

            try
            {
                // For the fifth row (index 4) this return ends the method, so neither the button
                // update nor the onElementClicked notification below runs.
                if (productindex == 4) return;
                // The names are 1-based, so productindex + 1 is the current row: choosing a
                // product there brings back its plus image, and its minus unless it is row 1.
                string name = String.Format("elementPlus_{0}", (productindex +1).ToString());
                ((ucbtnAddElement)(this.FindName(name))).Visibility = Visibility.Visible;
                ((ucbtnAddElement)(this.FindName(name))).changeImageToPlus();

                name = String.Format("elementMinus_{0}", (productindex + 1).ToString());
                if (productindex != 0)
                {
                    ((ucBtnRemoveElement)(this.FindName(name))).Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            { 
            }
            // "ucPressure" is passed rather than this.Name, the same value the length and
            // vessel-count handlers send after an edit.
            if (onElementClicked != null)
            {
                onElementClicked("ucPressure");
            
            }

        }

        /// <summary>
        /// Resizes the control from the model's current element count rather than from the rows on
        /// screen.
        /// </summary>
        public void updateHeight()
        {
            int elementCount = _Project.passList[_passIndex].StageList[_stageIndex].ElementList.Count;
            updateMyHiehgt(elementCount);
        }

        /// <summary>
        /// Binds the control to one stage and builds its rows. _elementCount is not reset here, so
        /// row numbering assumes a newly constructed control. ElementList must have at least one
        /// entry, because index 0 is read directly.
        /// </summary>
        internal void setProject(ref Project project, int passIndex, int stageIndex)
        {
            // Only the reference is stored, so edits made through this control change the caller's
            // Project.
            _Project = project;
            _passIndex = passIndex;
            _stageIndex = stageIndex;           

            txtNumberOfPV.Text = _Project.passList[_passIndex].StageList[_stageIndex].NumberOfVessels.ToString();          
            txtLength_1.Text = _Project.passList[_passIndex].StageList[_stageIndex].ElementList[0].Length.ToString();
            int elementCount = _Project.passList[passIndex].StageList[stageIndex].ElementList.Count;

            // A warning stage shows a red icon whose message joins all of its warning texts, one
            // per line.
            if (_Project.passList[passIndex].StageList[stageIndex].isWarning==true)
            {
                information_button.setIconRed(String.Join(Environment.NewLine,_Project.passList[passIndex].StageList[stageIndex].warningMsgs));
            }
            else
            {
                information_button.setIconWhite();                
            }
            

            // The first stage of the first pass cannot be removed through btnRemoveStage2.
            if (_passIndex == 0 && _stageIndex == 0)
            {               
                btnRemoveStage2.Visibility = Visibility.Hidden;
            }

            // The pressure controls get this stage as parent and the same Project before use.
            ucPressure.setParent(this);
            ucBackPressure.setParent(this);

            ucPressure.setProject(ref _Project);           
            ucBackPressure.setProject(ref _Project);
            
            //cb init
            ComboBoxItem seawaterHeader = new ComboBoxItem();
            // Row 1 is filled right away, unlike rows added without a product, so its lazy fill on
            // mouse-down is skipped because the combo box already has items.
            seawaterHeader.Content = "Seawater RO Elements";
            seawaterHeader.Content = _seawaterTitle;
            seawaterHeader.FontWeight = FontWeights.Bold;            
            seawaterHeader.FontSize = 12;
            seawaterHeader.IsEnabled = false;
            cbElement_1.Items.Add(seawaterHeader);
            var seawaterProducts = from x in _Project.editProductList where x.waterType == WaterType.SEA_WATER orderby x.No select x;
            foreach (var product in seawaterProducts)
            {
                cbElement_1.Items.Add(product.productsName);
                // The first element's stored product name preselects the matching entry; an empty
                // name leaves nothing selected and the placeholder text showing.
                if (product.productsName == _Project.passList[passIndex].StageList[stageIndex].ElementList[0].ProductName)
                {
                    cbElement_1.SelectedIndex = cbElement_1.Items.Count - 1;
                }

            }
            ComboBoxItem brackishHeader = new ComboBoxItem();
            brackishHeader.Content = "Brackish RO Elements";
            brackishHeader.Content = _brackishTitle;
            brackishHeader.FontWeight = FontWeights.Bold;
            brackishHeader.FontSize = 12;
            brackishHeader.IsEnabled = false;
            cbElement_1.Items.Add(brackishHeader);
            var brackishProducts = from x in _Project.editProductList where x.waterType == WaterType.BRACKISH orderby x.No select x;
            foreach (var product in brackishProducts)
            {
                cbElement_1.Items.Add(product.productsName);
                if (product.productsName == _Project.passList[passIndex].StageList[stageIndex].ElementList[0].ProductName)
                {
                    cbElement_1.SelectedIndex = cbElement_1.Items.Count - 1;
                }

            }
            ComboBoxItem nfHeader = new ComboBoxItem();
            nfHeader.Content = "NF Elements";
            nfHeader.Content = _nfTitle;
            nfHeader.FontWeight = FontWeights.Bold;
            nfHeader.FontSize = 12;
            nfHeader.IsEnabled = false;
            cbElement_1.Items.Add(nfHeader);
            var nfProducts = from x in _Project.editProductList where x.waterType == WaterType.NF orderby x.No select x;
            foreach (var product in nfProducts)
            {
                cbElement_1.Items.Add(product.productsName);
                if (product.productsName == _Project.passList[passIndex].StageList[stageIndex].ElementList[0].ProductName)
                {
                    cbElement_1.SelectedIndex = cbElement_1.Items.Count - 1;
                }

            }
            ComboBoxItem uhproHeader = new ComboBoxItem();
            uhproHeader.Content = _uhproTitle;
            uhproHeader.FontWeight = FontWeights.Bold;
            uhproHeader.FontSize = 12;
            uhproHeader.IsEnabled = false;
            cbElement_1.Items.Add(uhproHeader);
            var uhproProducts = from x in _Project.editProductList  where x.waterType == WaterType.UHPRO orderby x.No select x;
            foreach (var product in uhproProducts)
            {
                cbElement_1.Items.Add(product.productsName);
                if (product.productsName == _Project.passList[passIndex].StageList[stageIndex].ElementList[0].ProductName)
                {
                    cbElement_1.SelectedIndex = cbElement_1.Items.Count - 1;
                }

            }

            ComboBoxItem addNewItem = new ComboBoxItem();
            addNewItem.Content = "Add New Element..";
            addNewItem.Content = _addNewtitle;
            addNewItem.FontWeight = FontWeights.Bold;
            addNewItem.FontSize = 12;
            addNewItem.MouseDown += BtnAddNewElement_MouseDown;
            cbElement_1.Items.Add(addNewItem);

            // Resetting the list keeps txtLength_1 at index 0 before addElement appends rows 2 and
            // up in order.
            txtLengthList.Clear();
            txtLengthList.Add(txtLength_1);
            // Starts at 1 because row 1 is already shown; a three-element stage calls addElement
            // twice, creating rows 2 and 3.
            for (int i = 1; i < elementCount; i++)
            {
                addElement(
                    _Project.passList[passIndex].StageList[stageIndex].NumberOfVessels.ToString(),
                    _Project.passList[passIndex].StageList[stageIndex].ElementList[i].Length.ToString(),
                    _Project.passList[passIndex].StageList[stageIndex].ElementList[i].ProductName

                  );
            }

            updateMyHiehgt(elementCount);
            // Only the last stage of a pass offers "add stage"; the index-4 check after it hides
            // it again for the fifth stage.
            if (_stageIndex == _Project.passList[passIndex].StageList.Count - 1)
            {
                btn_addStage.Visibility = Visibility.Visible;
            }
            else
            {
                btn_addStage.Visibility = Visibility.Hidden;
            }
            if (_stageIndex == 4)
            {
                btn_addStage.Visibility = Visibility.Hidden;
            }

            // The first stage of a pass cannot be removed through btnRemoveStage.
            if (_stageIndex == 0)
            {
               
                btnRemoveStage.Visibility = Visibility.Hidden;
            }
            // The pressure controls stay hidden, as set in the constructor, unless the stage has a
            // positive pressure value.
            if (_Project.passList[_passIndex].StageList[_stageIndex].backPressurePSI > 0)
            {
                ucBackPressure.Visibility = Visibility.Visible;
            }
            if (_Project.passList[_passIndex].StageList[_stageIndex].boostPressurePSI > 0)
            {
                ucPressure.Visibility = Visibility.Visible;
            }

            // Runs last, after addElement has filled txtLengthList, so every row's box can be
            // coloured.
            lengthCheckForRed();
        }

        internal void HideAddStagebutton()
        {
            btn_addStage.Visibility = Visibility.Hidden;
        }
 
        /// <summary>
        /// Repeats setProject's button rules for add-stage and remove-stage visibility; here the
        /// add button is hidden at stage index 7.
        /// </summary>
        internal void ShowAddStagebutton()
        {
            if (_stageIndex == _Project.passList[_passIndex].StageList.Count - 1)
            {
                btn_addStage.Visibility = Visibility.Visible;
            }
            else
            {
                btn_addStage.Visibility = Visibility.Hidden;
            }
            if (_stageIndex == 7)
            {
                btn_addStage.Visibility = Visibility.Hidden;
            }

            if (_stageIndex == 0)
            {
               
                btnRemoveStage.Visibility = Visibility.Hidden;
            } 
        }

        /// <summary>
        /// Handles a mouse-down on the add-new item itself; choosing it by selection is handled in
        /// Cb_SelectionChanged.
        /// </summary>
        private void BtnAddNewElement_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("product add");
        }
  
        /// <summary>
        /// Adds up all element lengths in the stage; a total above 8 (for example 3 + 3 + 3 = 9)
        /// turns every length box pink. Totals of 8 or less leave the existing backgrounds
        /// unchanged.
        /// </summary>
        private void lengthCheckForRed()
        {
            int length = 0;
            foreach(CProduct product in _Project.passList[_passIndex].StageList[_stageIndex].ElementList)
            {
                length += product.Length;
            }

            if(length>8)
            {
                foreach(TextBox txt in txtLengthList)
                {
                    txt.Background = new SolidColorBrush(Colors.Pink);
                }
            }
        }

        /// <summary>
        /// Canvas that every structural edit in this control reports to through clearControls; it
        /// must be set before any add or remove handler runs.
        /// </summary>
        ucWPFCanvas _canvas = null;
        internal void setCanvas(ucWPFCanvas cv)
        {
            _canvas = cv;
        }

        /// <summary>
        /// Counts 1 to 5 map to 95, 105, 125, 145 and 165; any other count leaves the height
        /// unchanged.
        /// </summary>
        void updateMyHiehgt(int elementCount)
        {
            switch (elementCount)
            {
                case 1:
                    this.Height = 95;
                    break;
                case 2:
                    this.Height = 105;
                    break;
                case 3:
                    this.Height = 125;
                    break;
                case 4:
                    this.Height = 145;
                    break;
                case 5:
                    this.Height = 165;
                    break;

            }
        }

        public void startBlinkBackPressure()
        {
            ucBackPressure.startBlink();
        }
        public void stopBlinkBackPressure()
        {
            ucBackPressure.stopBlink();
        }
        /// <summary>
        /// Boost pressure blinks only for a stage followed by another one: with 3 stages, index 2
        /// does not blink.
        /// </summary>
        public void startBlinkBoostPressure()
        {
            if ((_Project.passList[_passIndex].StageList.Count - 1) > _stageIndex)
            {
                ucPressure.startBlink();
            }



        }
        public void stopBlinkBoostPressure()
        {
            ucPressure.stopBlink();
        }

        int _comboDown = 0;

        private void cbElement_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Records which combo box has focus as "pass/ucStage/stage/name" (for example
        /// "0/ucStage/1/cbElement_2") and, the first time an empty box is clicked, fills it with
        /// the same groups used elsewhere, without preselecting anything.
        /// </summary>
        private void cbElement_1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            _Project.focusControl = _passIndex + "/ucStage/" + _stageIndex + "/" + cb.Name;

            _comboDown = 0;

            Console.WriteLine("cbElement_1_PreviewMouseDown");

            var combo = (ComboBox)sender;
            int itemCount = combo.Items.Count;
            if (itemCount == 0)
            {
                ComboBoxItem seawaterHeader = new ComboBoxItem();
                seawaterHeader.Content = "seawater RO Elements";
                seawaterHeader.Content = _seawaterTitle;
                seawaterHeader.FontWeight = FontWeights.Bold;
                seawaterHeader.FontSize = 12;
                seawaterHeader.IsEnabled = false;
                combo.Items.Add(seawaterHeader);
                var seawaterProducts = from x in _Project.editProductList where x.waterType == WaterType.SEA_WATER orderby x.No select x;
                foreach (var product in seawaterProducts)
                {
                    combo.Items.Add(product.productsName);
                }

                ComboBoxItem brackishHeader = new ComboBoxItem();
                brackishHeader.Content = "brackish RO Elements";
                brackishHeader.Content = _brackishTitle;
                brackishHeader.FontWeight = FontWeights.Bold;
                brackishHeader.FontSize = 12;
                brackishHeader.IsEnabled = false;
                combo.Items.Add(brackishHeader);
                var brackishProducts = from x in _Project.editProductList where x.waterType == WaterType.BRACKISH orderby x.No select x;
                foreach (var product in brackishProducts)
                {
                    combo.Items.Add(product.productsName);
                }
                ComboBoxItem nfHeader = new ComboBoxItem();
                nfHeader.Content = "NF Elements";
                nfHeader.Content = _nfTitle;
                nfHeader.FontWeight = FontWeights.Bold;
                nfHeader.FontSize = 12;
                nfHeader.IsEnabled = false;
                combo.Items.Add(nfHeader);
                var nfProducts = from x in _Project.editProductList where x.waterType == WaterType.NF orderby x.No select x;
                foreach (var product in nfProducts)
                {
                    combo.Items.Add(product.productsName);
                }
                ComboBoxItem uhproHeader = new ComboBoxItem();
                uhproHeader.Content = _uhproTitle;
                uhproHeader.FontWeight = FontWeights.Bold;
                uhproHeader.FontSize = 12;
                uhproHeader.IsEnabled = false;
                combo.Items.Add(uhproHeader);

                var uhproProducts = from x in _Project.editProductList where x.waterType == WaterType.UHPRO orderby x.No select x;
                foreach (var product in uhproProducts)
                {
                    combo.Items.Add(product.productsName);
                }



                ComboBoxItem addNewItem = new ComboBoxItem();
                addNewItem.Content = "Add New Element..";
                addNewItem.Content = _addNewtitle;
                addNewItem.FontWeight = FontWeights.Bold;
                addNewItem.FontSize = 12;
                addNewItem.MouseDown += BtnAddNewElement_MouseDown;
                combo.Items.Add(addNewItem);
            }
        }

        /// <summary>
        /// Runs the add or the remove depending on the button's current image state. With five or
        /// more rows a plus click is ignored; a minus click still works.
        /// </summary>
        private void elementPlus_1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ucbtnAddElement element = (ucbtnAddElement)sender;
            if (_elementCount >= 5 && element.getState == "plus") return;
            string[] p1Vs2 = this.Name.Replace("pass", string.Empty).Replace("stage", string.Empty).Split('_');
            int passIndex = int.Parse(p1Vs2[0]);
            int Vssindex = int.Parse(p1Vs2[1]);

            string productindex = element.Name.Split('_')[1];            
            // A plus appends a blank CProduct to the end of the model. A minus removes the element
            // at this button's row, read from "elementPlus_n" as index n - 1.
            if (element.getState == "plus")
            {
                _Project.passList[passIndex].StageList[Vssindex].ElementList.Add(new CProduct());
                _canvas.clearControls();
            }
            else
            {
                _Project.passList[passIndex].StageList[Vssindex].ElementList.RemoveAt(int.Parse(productindex) - 1);
                _canvas.clearControls();
            }
        }

        /// <summary>
        /// A new stage always starts with one vessel and one element with an empty product name, so
        /// its row 1 shows the placeholder until a product is chosen.
        /// </summary>
        private void btn_addStage_Click(object sender, RoutedEventArgs e)
        {
            CStage cStage = new CStage();
            cStage.NumberOfVessels = 1;
            CProduct ele = new CProduct();
            ele.ProductName = "";
            cStage.ElementList.Add(ele);
            _Project.passList[_passIndex].StageList.Add(cStage);
            _canvas.clearControls();
        }

        /// <summary>
        /// Removes this stage. If it is the only stage in its pass, the pass and every later pass
        /// up to index 2 are reset instead, so passList must hold at least three passes.
        /// </summary>
        private void btnRemoveStage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_Project.passList[_passIndex].StageList.Count == 1)
            {
                // Each reset pass is marked unused and rebuilt with one default stage; the pass
                // before it gets its permeate split values set to zero. Starting at pass 1, passes
                // 1 and 2 are reset, and passes 0 and 1 lose their split values.
                for (int i=_passIndex; i < 3;i ++)
                {
                    _Project.passList[i].usePass = false;
                    _Project.passList[i].StageList.Clear();
                    CStage cStage = new CStage();
                    cStage.NumberOfVessels = 1;
                    CProduct ele = new CProduct();
                    ele.ProductName = "";
                    cStage.ElementList.Add(ele);
                    _Project.passList[i].StageList.Add(cStage);
                    if(i > 0)
                    {
                        _Project.passList[i - 1].PermeateSplitInfo.Partial = 0;
                        _Project.passList[i - 1].PermeateSplitInfo.Simple = 0;
                    }

                }

            }

            // After a reset the pass holds one stage again, so this branch is skipped and the new
            // default stage stays.
            if (_Project.passList[_passIndex].StageList.Count > 1)
                _Project.passList[_passIndex].StageList.RemoveAt(_stageIndex);
            _canvas.clearControls();
        }

        /// <summary>
        /// Used by onElementClicked, which passes either a control name or the fixed text
        /// "ucPressure" to listeners.
        /// </summary>
        public delegate void clickedHandler(string name);
        public event clickedHandler onElementClicked;

        /// <summary>
        /// The information icon reports this stage by its own Name.
        /// </summary>
        private void ucInformationIcon_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked(this.Name);
            }
        }

        /// <summary>
        /// Passes the pressure controls' clicks on using their name argument; elementType is not
        /// forwarded.
        /// </summary>
        private void ucPressure_onElementClicked(string elementType, string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked(name);
            }
        }

        private void ucBackPressure_onElementClicked(string elementType, string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked(name);
            }
        }

        /// <summary>
        /// Shared by txtLength_1 and every length box added by addElement; the row comes from the
        /// box name, so "txtLength_3" writes element index 2.
        /// </summary>
        private void txtLenth_1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_Project != null)
            {
                // On a parse failure the box shows 0, and this branch does not write the model.
                int index = int.Parse(((TextBox)sender).Name.Split('_')[1]) - 1;
                try
                {
                    _Project.passList[_passIndex].StageList[_stageIndex].ElementList[index].Length = int.Parse(((TextBox)sender).Text);
                }
                catch
                {
                    ((TextBox)sender).Text = "0";
                }

                if (onElementClicked != null)
                {
                    onElementClicked("ucPressure");
                }

                // The same over-8 total that lengthCheckForRed colours is reported here as a
                // message after each edit; the backgrounds are not recoloured here.
                int length = 0;
                foreach (CProduct product in _Project.passList[_passIndex].StageList[_stageIndex].ElementList)
                {
                    length += product.Length;
                }
                if (length > 8)
                {
                    MessageBox.Show(_only8max);
                }
            }
        }

        /// <summary>
        /// Text that is not a valid integer is replaced by 1 in both the box and the model, so the
        /// stage always ends with a whole number of vessels.
        /// </summary>
        private void txtNumberOfPV_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_Project != null)
            {
                try
                {
                    _Project.passList[_passIndex].StageList[_stageIndex].NumberOfVessels = int.Parse(txtNumberOfPV.Text);
                }
                catch
                {
                    txtNumberOfPV.Text = "1";
                    _Project.passList[_passIndex].StageList[_stageIndex].NumberOfVessels = int.Parse(txtNumberOfPV.Text);
                }
            
                if (onElementClicked != null)
                {
                    onElementClicked("ucPressure");
                }
            }
        }

        private void txtNumberOfPV_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtNumberOfPV.SelectAll();
        }

        private void txtLength_1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtLength_1.SelectAll();
        }

        /// <summary>
        /// These focus handlers record the clicked control in _Project.focusControl in the same
        /// "pass/ucStage/stage/name" form as the combo box handler.
        /// </summary>
        private void TxtNumberOfPV_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox txt = sender as TextBox;
            _Project.focusControl = _passIndex + "/ucStage/" + _stageIndex + "/" + txt.Name;
        }
        private void TxtLength_1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox txt = sender as TextBox;
            _Project.focusControl = _passIndex + "/ucStage/" + _stageIndex + "/" + txt.Name;
        }
        private void CbElement_1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ComboBox txt = sender as ComboBox;
            _Project.focusControl = _passIndex + "/ucStage/" + _stageIndex + "/" + txt.Name;
        }
    }
}
