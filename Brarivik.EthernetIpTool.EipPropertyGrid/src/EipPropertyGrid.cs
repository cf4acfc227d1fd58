/*
 * Shows parameters grouped into classes, attributes and items from an EipParameterContainer in a
 * property grid, one page per class, plus a page for editing device IP addresses. The host lets
 * Load run, then calls SetEipParameterContainer, which adds an instance item to classes that need
 * one and creates one tool strip button per class. Clicking a class button builds that page from
 * three lists: pending edits, values the host reported, and item defaults. The read and write
 * buttons collect grid edits into the pending list and raise ReadEvent or WriteEvent, leaving the
 * transfer to the host. The host answers reads through UpdateParameters, which stores the values,
 * drops the matching pending edits and rebuilds the shown page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Brarivik.Common.Logging;
using Brarivik.EthernetIpTool.EipPropertyGrid.Properties;
using Brarivik.Protocols.EthernetIp;
using PropertyGridEx;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    public partial class EipPropertyGrid : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EipPropertyGrid));
        /// <summary>
        /// Set by SetEipParameterContainer. Every class page, class button and text lookup reads
        /// it, so it must be set before any class button exists.
        /// </summary>
        private EipParameterContainer _eipParameterContainer;
        /// <summary>
        /// Class whose page the grid shows. A value of 0 or less means no class page, as on the IP
        /// page or before the first class click. Only values above 0 make ToolStripButton_Click
        /// collect edits when the page changes.
        /// </summary>
        private int _displayedClass = -1;
        /// <summary>
        /// Grid edits that differ from the reported value or the recorded baseline, with at most
        /// one entry per parameter id and instance. They are kept across class pages and all of
        /// them are sent by Write All.
        /// </summary>
        private List<EipParameter> _changedParameterValues = new List<EipParameter>();
        /// <summary>
        /// First internal value shown for each id and instance when its page was built. Later
        /// builds never overwrite an entry, so UpdateChangedParameterValues uses it as the baseline
        /// when the host has reported no value.
        /// </summary>
        private List<EipParameter> _defaultParameterValues = new List<EipParameter>();
        /// <summary>
        /// Values the host passed to UpdateParameters. They win over item defaults on each page
        /// build but lose to pending edits.
        /// </summary>
        private List<EipParameter> _currentParameterValues = new List<EipParameter>();
        private EipParameterHelpers _eipParametersHelpers;
        /// <summary>
        /// Prefix of the id given to the extra instance item, so class 100 gets the id
        /// InstanceForClass_100.
        /// </summary>
        private string _instanceParameterPrefix = "InstanceForClass_";
        /// <summary>
        /// Holds the same list object the host passes to SetIpAddresses. RebuildIpAddressList
        /// clears and refills it in place, so the host's list changes along with the grid. It stays
        /// null until set, or until the IP page is first edited.
        /// </summary>
        private List<IPAddress> _ipAddresses;
        /// <summary>
        /// True while the IP page is shown. The read and write branches of the click handler are
        /// skipped, and UpdateButtons disables those buttons.
        /// </summary>
        private bool _ipSectionSelected;
        /// <summary>
        /// Assigned in Load. SetLanguage and the IP page both use it, so neither works before Load
        /// has run.
        /// </summary>
        private Localization _translation;
        private string _language = "en"; // en, de
        public EipPropertyGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When true, UpdateButtons keeps both write buttons disabled while reading stays
        /// available. A change takes effect only at the next UpdateButtons call.
        /// </summary>
        public bool ReadonlyMode { get; set; }

        /// <summary>
        /// Runs when the control loads and sets up the helpers, the translation and the button
        /// handlers. SetLanguage and SetEipParameterContainer depend on these, so the host should
        /// call them only after this.
        /// </summary>
        private void TE_EipPropertyGrid_Load( object sender, EventArgs e )
        {
            _eipParametersHelpers = EipParameterHelpers.HelpersInstance;

            // Each RemoveAt(0) removes whatever item is first at that moment. The five calls
            // therefore drop the first five items the grid's tool strip holds at load time, and
            // reordering the designer's item list changes which items go.
            propertyGridEx.ToolStrip.Items.RemoveAt( 0 );
            propertyGridEx.ToolStrip.Items.RemoveAt( 0 );
            propertyGridEx.ToolStrip.Items.RemoveAt( 0 );
            propertyGridEx.ToolStrip.Items.RemoveAt( 0 );
            propertyGridEx.ToolStrip.Items.RemoveAt( 0 );

            // Read, write and close share one click handler, which tells them apart by reference.
            // The IP button is wired later, in AddButtonsForEipClasses.
            toolStripButton_ReadAll.Click += ToolStripButton_Click;
            toolStripButton_ReadSelected.Click += ToolStripButton_Click;
            toolStripButton_WriteAll.Click += ToolStripButton_Click;
            toolStripButton_WriteSelected.Click += ToolStripButton_Click;
            toolStripButton_Close.Click += ToolStripButton_Click;
            _translation = Localization.GetInstance( );

            toolStripMenuItem_German.Click += toolStripMenuItem_German_Click;
            toolStripMenuItem_English.Click += toolStripMenuItem_English_Click;

            // Applies the starting language to the button texts, now that _translation is set.
            SetLanguage( _language );
        }

        private void toolStripMenuItem_English_Click( object sender, EventArgs e )
        {
            SetLanguage( "en" );
        }

        private void toolStripMenuItem_German_Click( object sender, EventArgs e )
        {
            SetLanguage( "de" );
        }

        /// <summary>
        /// Stores the language code and reloads every fixed button text and tooltip through
        /// _translation, using the literal text as the lookup key. The flag image is English for
        /// "en" and German for any other code. Class buttons keep the text they got when created,
        /// and grid rows keep theirs until their page is rebuilt.
        /// </summary>
        public void SetLanguage( string language )
        {
            _language = language;
            toolStripButton_ReadAll.Text = _translation.Get( "Lese\nAlle", _language );
            toolStripButton_ReadSelected.Text = _translation.Get( "Lese\nAuswahl", _language );
            toolStripButton_WriteAll.Text = _translation.Get( "Schreibe\nAlle", _language );
            toolStripButton_WriteSelected.Text = _translation.Get( "Schreibe\nAuswahl", _language );
            toolStripButton_Close.Text = _translation.Get( "Schließen", _language );
            toolStripButton_ReadAll.ToolTipText = _translation.Get( "Lese alle Parameter", _language );
            toolStripButton_ReadSelected.ToolTipText = _translation.Get( "Lese ausgewählten Parameter", _language );
            toolStripButton_WriteAll.ToolTipText = _translation.Get( "Schreibe alle Parameter", _language );
            toolStripButton_WriteSelected.ToolTipText = _translation.Get( "Schreibe ausgewählten Parameter", _language );
            toolStripButton_IP.Text = _translation.Get( "Geräte-\nAdressen", _language );
            toolStripDropDownButton_Language.Text = _translation.Get( "Sprache", _language );
            toolStripMenuItem_German.Text = _translation.Get( "Deutsch", _language );
            toolStripMenuItem_English.Text = _translation.Get( "Englisch", _language );
            toolStripDropDownButton_Language.Image = _language=="en"?Resources.English2:Resources.German2;

        }

        public void SaveSettings()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// Entry point for the parameter model, and the order matters. The instance texts and
        /// instance attributes are added to the container first, so that the class buttons and
        /// later page builds see them. Load must have run already, because the button texts come
        /// from _eipParametersHelpers, which Load assigns.
        /// </summary>
        public void SetEipParameterContainer( EipParameterContainer eipParameterContainer )
        {
            _eipParameterContainer = eipParameterContainer;
            AddInstanceTexts();
            AddInstanceAttributes();
            AddButtonsForEipClasses();
        }

        /// <summary>
        /// Adds one text button per class in container order. Each is tagged with the class number
        /// that ToolStripButton_Click reads back. The text and tooltip are translated once, in the
        /// language active at this call. The IP button gets its click handler only here.
        /// </summary>
        private void AddButtonsForEipClasses()
        {
            foreach (var eipClass in _eipParameterContainer.Classes)
            {
                AddToolStripButton( eipClass.TextId, _eipParametersHelpers.GetTranslation( eipClass.ButtonTextId, _language, _eipParameterContainer ), _eipParametersHelpers.GetTranslation( eipClass.DescriptionTextId, _language, _eipParameterContainer ), false,eipClass.Class );
            }
            toolStripButton_IP.Click += ToolStripButton_Click;
        }

        /// <summary>
        /// Rebuilds the grid for one class. Every item of every attribute becomes a property named
        /// after the item and grouped under its attribute's text. Each property is tagged with its
        /// EipAttributeItem, so later handlers can map the row back to a parameter. classId must
        /// name a class in the container.
        /// </summary>
        private void BuildClassSection( int classId )
        {
            ClearPropertyGridEx();

            var currentEipClass = _eipParameterContainer.Classes.Find( x => x.Class == classId );

            foreach (EipAttribute currentEipAttribute in currentEipClass.EipAttributes)
            {
                foreach (EipAttributeItem currentEipAttributeItem in currentEipAttribute.EipAttributeItems)
                {
                    // The shown value prefers a pending edit, then the reported value, then the
                    // item default. The grid default uses the same chain without the pending edit,
                    // so an edited row differs from its default.
                    string internalValue = GetInternalParameterValue( currentEipAttributeItem, considerChangedParameters: true );
                    string displayedValue = GetDisplayedParameterValue( currentEipAttributeItem, internalValue );

                    CustomProperty currentProperty = new CustomProperty( _eipParametersHelpers.GetTranslation( currentEipAttributeItem.TextId, _language, _eipParameterContainer ), displayedValue,
                                                                         false, _eipParametersHelpers.GetTranslation( currentEipAttribute.TextId, _language, _eipParameterContainer ), _eipParametersHelpers.GetTranslation( currentEipAttributeItem.DesciptionTextId, _language, _eipParameterContainer ),
                                                                         true ) { Tag = currentEipAttributeItem };

                    string defaultInternalValue = GetInternalParameterValue( currentEipAttributeItem, considerChangedParameters: false );
                    string defaultDisplayedValue = GetDisplayedParameterValue( currentEipAttributeItem, defaultInternalValue );

                    currentProperty.DefaultValue = defaultDisplayedValue;
                    propertyGridEx.Item.Add( currentProperty );
                    // Records the shown internal value only if this id and instance has no entry
                    // yet. The baseline is therefore the value seen on the first build.
                    AddSavedParameterValues( currentEipAttributeItem.Id, currentEipAttributeItem.Instance, internalValue, ref _defaultParameterValues );

                    // Enum items get a fixed choice list of translated texts. The property just
                    // added is the last one in the grid, hence Count - 1.
                    if (currentEipAttributeItem.EnumId != null)
                    {
                        var enumTextsArray = _eipParametersHelpers.GetEnumTextsArray( currentEipAttributeItem.EnumId, _language, _eipParameterContainer );

                        propertyGridEx.Item[propertyGridEx.Item.Count - 1].Choices = new CustomChoices( enumTextsArray.ToArray(), false );
                    }

                    log.Debug( $"Created CustomProperty with internalValue = \"{internalValue}\", displayedValue = \"{displayedValue}\" and defaultValue = \"{defaultDisplayedValue}\"" );
                }
            }

            propertyGridEx.Update();
            propertyGridEx.Refresh();
        }

        /// <summary>
        /// Resolves the internal value, matching on both id and instance, in this order: pending
        /// edit, then reported value, then item default. Example: pending 5, reported 3 and default
        /// 1 give 5 when considerChangedParameters is true and 3 when it is false. With both lists
        /// empty the result is 1.
        /// </summary>
        private string GetInternalParameterValue( EipAttributeItem currentEipAttributeItem, bool considerChangedParameters )
        {
            string internalValue = null;

            if (considerChangedParameters)
            {
                EipParameter foundChangedEipParameter =
                    _changedParameterValues.Find( x => x.ParameterId == currentEipAttributeItem.Id &
                                                       x.Instance == currentEipAttributeItem.Instance );

                if (foundChangedEipParameter != null)
                {
                    internalValue = foundChangedEipParameter.Value;
                }
            }

            if (internalValue == null)
            {
                EipParameter foundCurrentEipParameter =_currentParameterValues.Find( x => x.ParameterId == currentEipAttributeItem.Id & x.Instance == currentEipAttributeItem.Instance );

                if (foundCurrentEipParameter != null)
                {
                    internalValue = foundCurrentEipParameter.Value;
                }
            }

            internalValue = internalValue ?? currentEipAttributeItem.DefaultValue;

            return internalValue;
        }

        /// <summary>
        /// Only enum items are turned from internal value into text for the current language,
        /// through the helper. Every other type shows the raw string.
        /// </summary>
        private string GetDisplayedParameterValue( EipAttributeItem currentEipAttributeItem, string internalValue )
        {
            string displayedValue = internalValue;

            if (currentEipAttributeItem.Type == TypeEnum.Enum)
            {
                displayedValue = _eipParametersHelpers.GetTextForEnumValue( currentEipAttributeItem.EnumId, internalValue, _language, _eipParameterContainer );
            }

            return displayedValue;
        }

        /// <summary>
        /// Registers English and German texts for the three text ids that AddInstanceAttributes
        /// gives the added item and attribute, so the translation helper can resolve them.
        /// </summary>
        private void AddInstanceTexts()
        {
            _eipParameterContainer.Texts.Add( new EipText( "InstanceAttributeItem", "en", "Instance" ) );
            _eipParameterContainer.Texts.Add( new EipText( "InstanceAttributeItem", "de", "Instanz" ) );
            _eipParameterContainer.Texts.Add( new EipText( "InstanceDescription", "en", "Instance" ) );
            _eipParameterContainer.Texts.Add( new EipText( "InstanceDescription", "de", "Instanz" ) );
            _eipParameterContainer.Texts.Add( new EipText( "InstanceAttribute", "en", "Instance" ) );
            _eipParameterContainer.Texts.Add( new EipText( "InstanceAttribute", "de", "Instanz" ) );
        }

        /// <summary>
        /// For each class, scans the items until one has a negative instance. Such a class gets an
        /// extra attribute 0 with a single item of type Byte1 and default 1, through which the user
        /// enters the instance. A class with no items, or whose items all have an instance of 0 or
        /// more, gets nothing.
        /// </summary>
        private void AddInstanceAttributes()
        {
            foreach (EipClass eipClass in _eipParameterContainer.Classes)
            {
                bool hasInstance = true;

                foreach (EipAttribute eipAttribute in eipClass.EipAttributes)
                {
                    foreach (EipAttributeItem eipAttributeItem in eipAttribute.EipAttributeItems)
                    {
                        if (eipAttributeItem.Instance < 0)
                        {
                            hasInstance = false;
                            break;
                        }
                    }

                    // Also leaves the attribute loop, since one negative instance already decides
                    // the class.
                    if (!hasInstance)
                        break;
                }


                if (!hasInstance)
                {
                    EipAttributeItem instanceAttributeItem = new EipAttributeItem()
                                                             {
                                                                Id = _instanceParameterPrefix + eipClass.Class,
                                                                TextId = "InstanceAttributeItem",
                                                                DesciptionTextId = "InstanceDescription",
                                                                Type = TypeEnum.Byte1,
                                                                DefaultValue = "1"
                                                             };

                    EipAttribute instanceAttribute = new EipAttribute()
                                                     {
                                                        Attribute = 0,
                                                        TextId = "InstanceAttribute",
                                                        Buffer = "00"    // Irgendwas muss eigentlich in dem Attribute stehen, damit es erfolgreich hinzugefügt wird!
                                                     };

                    instanceAttribute.EipAttributeItems.Add( instanceAttributeItem );
                    eipClass.EipAttributes.Add( instanceAttribute );
                }
            }

        }

        /// <summary>
        /// Creates a class button with its id as Name and the class number as Tag, shown as text
        /// only. Two specific ids instead get their image above the text.
        /// </summary>
        private void AddToolStripButton( string toolStripButtonId, string toolStripButtonName, string toolTippText, bool isChecked, object tag )
        {
            ToolStripButton toolStripButton = new ToolStripButton( toolStripButtonName );
            toolStripButton.Name = toolStripButtonId;
            toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton.ToolTipText = toolTippText;
            toolStripButton.Checked = isChecked;
            toolStripButton.Click += ToolStripButton_Click;
            toolStripButton.Tag = tag;


            if (toolStripButtonId == "EthernetIpClass")
            {
                toolStripButton.Image = Resources.Class_0xF5;
                toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                toolStripButton.ImageScaling = ToolStripItemImageScaling.None;
                toolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            if (toolStripButtonId == "InterfaceModeClass")
            {
                toolStripButton.Image = Resources.Class_0xF6;
                toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                toolStripButton.ImageScaling = ToolStripItemImageScaling.None;
                toolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
            }

            // Count - 2 inserts before the last two items, which in the designer's list are the
            // last separator and the close button. Successive calls therefore keep the class
            // buttons in container order, between the two separators before Close.
            propertyGridEx.ToolStrip.Items.Insert( propertyGridEx.ToolStrip.Items.Count - 2, toolStripButton );
        }

        /// <summary>
        /// Empties the grid and switches it to custom properties sorted by category. If setting the
        /// sort order throws, the exception is only logged and the grid stays cleared.
        /// </summary>
        private void ClearPropertyGridEx()
        {
            propertyGridEx.ShowCustomProperties = true;
            propertyGridEx.Item.Clear();

            try
            {
                propertyGridEx.PropertySort = PropertySort.Categorized;
            }
            catch (Exception exception)
            {
                log.Warn( exception.ToString() );
            }
        }

        /// <summary>
        /// Shared handler for every tool strip button. All plain buttons are unchecked and then the
        /// clicked one is checked, so read, write and close stay checked too. The tag decides the
        /// case: class buttons carry their class number, the IP button carries -1, and the others
        /// have no tag.
        /// </summary>
        private void ToolStripButton_Click( object sender, EventArgs e )
        {
            ToolStripButton toolStripButton = (ToolStripButton)sender;

            DeCheckAllToolStripButtons();
            toolStripButton.Checked = true;

            int newDisplayedClass = -1;

            if (toolStripButton.Tag != null)
            {
                // Convert.ToInt16 throws if a tag lies outside the Int16 range. Leaving a class
                // page for another class, or for the IP page with tag -1, first stores the grid
                // edits of the page being left. Clicking the shown class again skips this and
                // rebuilds the page from the stored lists.
                newDisplayedClass = Convert.ToInt16( toolStripButton.Tag );

                if (_displayedClass != newDisplayedClass & _displayedClass > 0)
                {
                    UpdateChangedParameterValues();
                }
            }

            // Any positive tag shows that class's page. The remaining branches are matched by
            // button reference, and read and write do nothing while the IP page is shown.
            if (newDisplayedClass > 0)
            {
                _displayedClass = newDisplayedClass;
                _ipSectionSelected = false;
                BuildClassSection( _displayedClass );
            }
            else if (toolStripButton.Equals( toolStripButton_IP ))
            {
                _ipSectionSelected = true;
                _displayedClass = -1;
                BuildIpSection();
            }
            else if (toolStripButton.Equals( toolStripButton_WriteAll ) & !_ipSectionSelected)
            {
                WriteParameters( false );
            }
            else if (toolStripButton.Equals( toolStripButton_WriteSelected ) & !_ipSectionSelected)
            {
                WriteParameters( true );
            }
            else if (toolStripButton.Equals( toolStripButton_ReadAll ) & !_ipSectionSelected)
            {
                ReadParameters( false );
            }
            else if (toolStripButton.Equals( toolStripButton_ReadSelected ) & !_ipSectionSelected)
            {
                ReadParameters( true );
            }
            else if (toolStripButton.Equals( toolStripButton_Close ))
            {
                CloseButtonPressedEvent?.Invoke();
            }
            // Runs after every click, so the enabled state follows _ipSectionSelected and
            // ReadonlyMode.
            UpdateButtons();
        }

        /// <summary>
        /// Raised with the IP list and the parameter ids to read. The host does the transfer and
        /// can return the results through UpdateParameters.
        /// </summary>
        public event ReadEventHandler ReadEvent;
        /// <summary>
        /// Raised with the IP list and the parameters, with values, to write.
        /// </summary>
        public event WriteEventHandler WriteEvent;
        /// <summary>
        /// Raised by the close button. The control closes nothing itself.
        /// </summary>
        public event Action CloseButtonPressedEvent;

        public delegate void ReadEventHandler( object sender, ReadEventArgs e );

        public delegate void WriteEventHandler( object sender, WriteEventArgs e );

        private void UpdateButtons()
        {
            toolStripButton_ReadAll.Enabled = !_ipSectionSelected;
            toolStripButton_ReadSelected.Enabled = !_ipSectionSelected;
            // Writing also needs ReadonlyMode off, while reading only needs a non-IP page.
            toolStripButton_WriteAll.Enabled = !_ipSectionSelected & !ReadonlyMode;
            toolStripButton_WriteSelected.Enabled = !_ipSectionSelected & !ReadonlyMode;
        }

        /// <summary>
        /// Stores the grid edits in _changedParameterValues, then builds the write list. WriteEvent
        /// is raised even when that list is empty or no IP list was set.
        /// </summary>
        private void WriteParameters( bool writeOnlySelectedParameters )
        {
            UpdateChangedParameterValues();

            List<EipParameter> eipParameters = new List<EipParameter>();

            if (writeOnlySelectedParameters)
            {
                if (propertyGridEx.SelectedGridItem != null)
                {
                    EipAttributeItem selectedEipAttributeItem = null;

                    foreach (CustomProperty currentCustomProperty in propertyGridEx.Item)
                    {
                        // Rows are matched to the selection by their display label. If two
                        // properties share a label, the last one wins.
                        if (currentCustomProperty.Name == propertyGridEx.SelectedGridItem.Label)
                        {
                            selectedEipAttributeItem = (EipAttributeItem)currentCustomProperty.Tag;
                        }
                    }

                    if (selectedEipAttributeItem != null)
                    {
                        // The selected parameter is sent with its pending value, or else with its
                        // reported value. An item with neither, which holds only its default, is
                        // not sent.
                        EipParameter selectedEipParameter =
                            _changedParameterValues.Find( x => x.ParameterId == selectedEipAttributeItem.Id &x.Instance == selectedEipAttributeItem.Instance );

                        if (selectedEipParameter != null)
                        {
                            eipParameters.Add( selectedEipParameter );
                        }
                        else
                        {
                            selectedEipParameter =_currentParameterValues.Find( x => x.ParameterId == selectedEipAttributeItem.Id &x.Instance == selectedEipAttributeItem.Instance );

                            if (selectedEipParameter != null)
                            {
                                eipParameters.Add( selectedEipParameter );
                            }
                        }
                    }
                }
                else
                {
                    eipParameters = new List<EipParameter>();
                }
            }
            else
            {
                // Write All sends every pending edit, including edits from class pages no longer
                // shown. Each is sent as a new EipParameter rather than as the list's own entry.
                foreach (var changedParameterValue in _changedParameterValues)
                {
                    // Copy to eliminate inheritance problems
                    eipParameters.Add( new EipParameter
                                       {
                                           ParameterId = changedParameterValue.ParameterId,
                                           Instance = changedParameterValue.Instance,
                                           Value = changedParameterValue.Value
                                       } );
                }
            }

            WriteEventArgs writeEventArgs = new WriteEventArgs( _ipAddresses, eipParameters );
            WriteEvent?.Invoke( this, writeEventArgs );
        }

        /// <summary>
        /// Compares every tagged grid row, converted back to its internal value, with the known
        /// values, so _changedParameterValues holds only real differences. If the host reported a
        /// value for this id and instance, an equal row value removes any pending edit and a
        /// different one is stored as pending. With no reported value, a row equal to the baseline
        /// removes the pending edit and anything else is stored. Example: with 3 reported, a row
        /// showing 3 leaves no entry and a row showing 4 stores pending 4.
        /// </summary>
        private void UpdateChangedParameterValues()
        {
            foreach (CustomProperty customProperty in propertyGridEx.Item)
            {
                var currentEipAttributeItem = (EipAttributeItem)customProperty.Tag;

                if (currentEipAttributeItem != null)
                {
                    var currentValue = Convert.ToString( customProperty.Value );
                    var keyAndInternalValue = GetKeyAndInternalValue( currentEipAttributeItem, currentValue );

                    var foundEipParameterOfCurrentValues = _currentParameterValues.Find(x => x.ParameterId == keyAndInternalValue.Key & x.Instance == currentEipAttributeItem.Instance & x.Value == keyAndInternalValue.Value );
                    if (foundEipParameterOfCurrentValues != null) //Case 1: Parameter wurde von ENG geändert
                    {
                       _changedParameterValues.RemoveAll( x => x.ParameterId == keyAndInternalValue.Key &x.Instance == currentEipAttributeItem.Instance );
                    }
                    else
                    {
                        var foundEipParameterOfCurrentValueWithDifferentValue = _currentParameterValues.Find( x => x.ParameterId == keyAndInternalValue.Key & x.Instance == currentEipAttributeItem.Instance );

                        if (foundEipParameterOfCurrentValueWithDifferentValue == null)
                        {
                            var foundEipParameterOfDefaultValues = _defaultParameterValues.Find( x => x.ParameterId == keyAndInternalValue.Key & x.Instance == currentEipAttributeItem.Instance & x.Value == keyAndInternalValue.Value );

                            if (foundEipParameterOfDefaultValues != null) //Case 2: Default Wert wurde erkannt
                            {
                                _changedParameterValues.RemoveAll( x => x.ParameterId == keyAndInternalValue.Key &x.Instance == currentEipAttributeItem.Instance );
                            }
                            else                                    //Case 3: Bestehenden Parameter aktualisieren
                            {
                                AddOrUpdateParameterValues( keyAndInternalValue.Key, currentEipAttributeItem.Instance, keyAndInternalValue.Value, ref _changedParameterValues );
                            }
                        }
                        else
                        {
                            AddOrUpdateParameterValues( keyAndInternalValue.Key, currentEipAttributeItem.Instance, keyAndInternalValue.Value, ref _changedParameterValues );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a displayed value back into an internal one. The text is looked up as a text id,
        /// and for enum items the enum entry with that text id supplies the value. If either lookup
        /// fails, the displayed text is returned unchanged. The key is the item's id as a string.
        /// </summary>
        private KeyValuePair<string, string> GetKeyAndInternalValue( EipAttributeItem currentEipAttributeItem, string currentValue )
        {
            var currentKey = Convert.ToString( currentEipAttributeItem.Id );
            var currentTextId = _eipParametersHelpers.FindTextIdForText( currentValue, _eipParameterContainer );

            if (!string.IsNullOrEmpty( currentEipAttributeItem.EnumId ))
            {
                var foundEipEnumItem = _eipParameterContainer.Enums.Find( x => x.EnumId == currentEipAttributeItem.EnumId )?.EnumItems.Find( x => x.TextId == currentTextId );

                if (foundEipEnumItem != null)
                {
                    currentValue = foundEipEnumItem.Value;
                }
            }

            return new KeyValuePair<string, string>( currentKey, currentValue );
        }

        /// <summary>
        /// Stores the grid edits first, so that edits to parameters not being read survive the
        /// rebuild that UpdateParameters triggers. Each request sets only ParameterId, so instance
        /// and value keep their defaults. Read Selected with no matching row raises ReadEvent with
        /// an empty list.
        /// </summary>
        private void ReadParameters( bool readOnlySelectedParameters )
        {
            List<EipParameter> eipParameters = new List<EipParameter>();
            UpdateChangedParameterValues();

            if (readOnlySelectedParameters)
            {
                EipAttributeItem selectedEipAttributeItem = null;

                if (propertyGridEx.SelectedGridItem != null)
                {
                    foreach (CustomProperty currentCustomProperty in propertyGridEx.Item)
                    {
                        if (currentCustomProperty.Name == propertyGridEx.SelectedGridItem.Label)
                        {
                            selectedEipAttributeItem = (EipAttributeItem)currentCustomProperty.Tag;
                        }
                    }
                }

                if (selectedEipAttributeItem != null)
                {
                    eipParameters.Add( new EipParameter
                                       {
                                           ParameterId = selectedEipAttributeItem.Id,
                                       } );
                }
            }
            else
            {
                // Read All covers only the rows of the page on screen, unlike Write All.
                foreach (CustomProperty customProperty in propertyGridEx.Item)
                {
                    var currentEipAttributeItem = (EipAttributeItem)customProperty.Tag;

                    if (currentEipAttributeItem != null)
                    {
                        eipParameters.Add( new EipParameter
                                           {
                                               ParameterId = currentEipAttributeItem.Id,
                                           } );
                    }
                }
            }

            ReadEventArgs readEventArgs = new ReadEventArgs( _ipAddresses, eipParameters );
            ReadEvent?.Invoke( this, readEventArgs );
        }

        /// <summary>
        /// The exact type check leaves out the language drop-down and any type derived from
        /// ToolStripButton.
        /// </summary>
        private void DeCheckAllToolStripButtons()
        {
            foreach (var item in propertyGridEx.ToolStrip.Items)
            {
                if (item.GetType() == typeof( ToolStripButton ))
                {
                    ((ToolStripButton)item).Checked = false;
                }
            }
        }

        /// <summary>
        /// Only the IP page reacts to an edit at once: the address list is reparsed from the grid
        /// and the page rebuilt, which appends a fresh empty row. Class page edits are collected
        /// later, on a page change, read or write.
        /// </summary>
        private void propertyGridEx_PropertyValueChanged( object s, PropertyValueChangedEventArgs e )
        {
            if (_ipSectionSelected)
            {
                RebuildIpAddressList();
                BuildIpSection();
            }
        }

        /// <summary>
        /// Drops every entry with this id and instance, then appends the new one. Each key
        /// therefore appears at most once, at the end of the list.
        /// </summary>
        private void AddOrUpdateParameterValues( string parameterId, int instance, string newValue, ref List<EipParameter> eipParameters )
        {
            eipParameters.RemoveAll( x => x.ParameterId == parameterId & x.Instance == instance );

            eipParameters.Add( new EipParameter
                               {
                                   Instance = instance,
                                   ParameterId = parameterId,
                                   Value = newValue
                               } );
        }
        /// <summary>
        /// Unlike AddOrUpdateParameterValues, keeps an existing entry and adds one only when the id
        /// and instance are new.
        /// </summary>
        private void AddSavedParameterValues( string parameterId, int instance, string newValue, ref List<EipParameter> eipParameters )
        {
            if (eipParameters.Find( x => x.ParameterId == parameterId & x.Instance == instance ) == null)
            {
                eipParameters.Add( new EipParameter
                {
                    Instance = instance,
                    ParameterId = parameterId,
                    Value = newValue
                } );
            }
        }
        /// <summary>
        /// Takes values the host read. Each one becomes the reported value for its id and instance,
        /// its pending edit is dropped, and grid rows with the same id get it as their default.
        /// </summary>
        public void UpdateParameters( List<EipParameter> parameterValues )
        {
            foreach (EipParameter currentParameterValue in parameterValues)
            {
                AddOrUpdateParameterValues( currentParameterValue.ParameterId,
                                            currentParameterValue.Instance,
                                            currentParameterValue.Value,
                                            ref _currentParameterValues );
                _changedParameterValues.RemoveAll(x => x.ParameterId == currentParameterValue.ParameterId & x.Instance == currentParameterValue.Instance);
                // Matches rows by id alone, so every row with that id gets this default, whatever
                // its instance.
                SetDefaultValueOfCustomProperty(currentParameterValue.ParameterId, currentParameterValue.Value);
            }

            // A shown class page is rebuilt from the updated lists, and _displayedClass then names
            // a class in the container.
            if (_displayedClass > 0)
                BuildClassSection( _displayedClass );
        }

        private void SetDefaultValueOfCustomProperty( string parameterId, string parameterValue )
        {
            foreach (CustomProperty currentCustomProperty in propertyGridEx.Item)
            {
                var currentEipAttributeItem = (EipAttributeItem)currentCustomProperty.Tag;

                if (currentEipAttributeItem != null && currentEipAttributeItem.Id == parameterId)
                {
                    var parameterValueAsText = currentEipAttributeItem.Type == TypeEnum.Enum
                                                   ? GetDisplayedParameterValue( currentEipAttributeItem, parameterValue )
                                                   : parameterValue;
                    // A null text leaves the previous default in place.
                    if (parameterValueAsText != null)
                        currentCustomProperty.DefaultValue = parameterValueAsText;
                }
            }
        }

        public void ShowMessageInStatusStrip( string messageText )
        {
            // Uses black, the color for ordinary messages.
            ShowMessageInStatusStrip( messageText, Color.Black );
        }

        /// <summary>
        /// Sets the color and then the text. The label keeps both until the next call.
        /// </summary>
        public void ShowMessageInStatusStrip( string messageText, Color color )
        {
            toolStripStatusLabel.ForeColor = color;
            toolStripStatusLabel.Text = messageText;
        }

        /// <summary>
        /// Keeps the host's list by reference and switches the grid to the IP page. That sets
        /// _ipSectionSelected, so UpdateButtons then disables reading and writing.
        /// </summary>
        public void SetIpAddresses( List<IPAddress> ipAddresses )
        {
            _ipAddresses = ipAddresses;
            BuildIpSection();
            UpdateButtons();
        }

        /// <summary>
        /// Click handler of every IP row. Each click appends another empty row, and the clicked
        /// row's current value is returned unchanged.
        /// </summary>
        private object IpAddressProperty_Click( object sender, EventArgs e )
        {
            AddIpAddressField();
            var propertyDescriptor = (CustomProperty.CustomPropertyDescriptor)sender;
            var clickedProperty = (CustomProperty)propertyDescriptor.CustomProperty;
            return clickedProperty.Value;
        }

        /// <summary>
        /// Adds one IP row under the IP category. With no address the row starts empty, as the
        /// trailing row for a new entry.
        /// </summary>
        private void AddIpAddressField( IPAddress ipAddress = null )
        {
            string ipAsString = ipAddress?.ToString() ?? "";
            CustomProperty customProperty = new CustomProperty( _translation.Get( "IP Adresse", _language ), ipAsString, false, _translation.Get( "IP Adressen", _language ), _translation.Get( "Für die Kommunikation genutzte IP Adressen", _language ), true );

            propertyGridEx.Item.Add( customProperty );

            customProperty.OnClick += IpAddressProperty_Click;
            propertyGridEx.Refresh();
        }

        /// <summary>
        /// Lists one row per stored address and shows the addresses in the status bar, joined with
        /// commas. A null or empty list leaves the status text as it was. One empty row is always
        /// appended last for a new address.
        /// </summary>
        private void BuildIpSection()
        {
            ClearPropertyGridEx();

            if (_ipAddresses != null && _ipAddresses.Count > 0)
            {
                foreach (var ipAddress in _ipAddresses)
                {
                    AddIpAddressField( ipAddress );
                }

                ShowMessageInStatusStrip( _translation.Get( "Ausgewählte IPs:", _language ) + " " + string.Join( ", ", _ipAddresses ) );
            }

            AddIpAddressField();

            propertyGridEx.Refresh();

            _ipSectionSelected = true;
        }

        /// <summary>
        /// Rebuilds the address list from all rows in grid order. Empty rows and text that
        /// IPAddress.TryParse rejects are dropped, so clearing a row removes that address.
        /// </summary>
        private void RebuildIpAddressList()
        {
            if (_ipAddresses == null)
                _ipAddresses = new List<IPAddress>();
            _ipAddresses.Clear( );
            foreach (CustomProperty customProperty in propertyGridEx.Item)
            {
                if (IPAddress.TryParse( Convert.ToString( customProperty.Value ), out var ipAddress ))
                {
                    _ipAddresses.Add( ipAddress );

                }
            }
        }
    }
}
