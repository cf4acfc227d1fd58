/*
 * Reads and writes a device's TRFID settings, which are stored as DtmVariables in an XML parameter
 * tree under the device node's ExportedVariables. The constructor either builds that tree with
 * default values or finds an existing FdtTRFIDExtension group. It keeps that group in a field and
 * then reads a set of variables, so a malformed tree fails at construction. Each property looks up
 * its variable by name through GetVariableNode, and typed Get/Set helpers walk the Value/Variant
 * path down to one attribute. String, number and enumerator variables differ only in their leaf
 * element, and enumerators keep the selected entry apart from the list of allowed entries.
 */
using System;
using System.Xml.Linq;
using Fdt121Schema = Fdt.Transformers.Fdt121Schema;
using Brarivik.Fdt2.Datatypes.Trfid;

namespace Fdt.Transformers.TRFID
{
    /// <summary>
    /// Typed view over one device node's TRFID variables. It holds no values itself: every property
    /// read or write goes straight to the XML, so changes show up in the owning document at once.
    /// </summary>
    class TRFIDExtensions
    {
        /// <summary>
        /// Root of every lookup: the DtmVariables element named FdtTRFIDExtension. It is assigned
        /// once in the constructor and is non-null after a constructor that returns normally.
        /// </summary>
        XElement trfidExtensions;
        /// <summary>
        /// With createNewExportedVariables true, a fresh ExportedVariables subtree is appended to
        /// deviceNode with every variable at its default. Otherwise the existing FdtTRFIDExtension
        /// group is located. In both cases the group is then validated by reading it back.
        /// </summary>
        public TRFIDExtensions( XElement deviceNode, bool createNewExportedVariables )
        {
            // Builds ExportedVariables / DtmVariables "DtmVariablesRoot" / DtmVariables
            // "FdtTRFIDExtension". Under that group sit the TRFIDDeviceAddress and
            // TRFIDNetworkData subgroups, with activeProtocolId placed directly in the group.
            if( createNewExportedVariables )
            {
                // <ExportedVariables>
                XElement exportedVariables = new XElement( DtmParameterSchemaTransformer.NsParameters + "ExportedVariables" );
                // A new ExportedVariables element is appended without checking for one already
                // present. GetTRFIDExtensionNode reads only the first ExportedVariables child it
                // finds.
                deviceNode.Add( exportedVariables );
                // <DTMVariables name="DtmVariablesRoot">
                XElement exportedvariablesRoot = new XElement( Fdt121Schema.NsFdt + "DtmVariables" );
                exportedvariablesRoot.SetAttributeValue( "name", "DtmVariablesRoot" );
                exportedVariables.Add( exportedvariablesRoot );
                // <DTMVariables name="fdtTRFIDExtension">
                trfidExtensions = new XElement( Fdt121Schema.NsFdt + "DtmVariables" );
                // This name must match, case-sensitively, the string GetTRFIDExtensionNode
                // searches for. Otherwise a tree written here could not be reopened with
                // createNewExportedVariables false.
                trfidExtensions.SetAttributeValue( "name", "FdtTRFIDExtension" );
                exportedvariablesRoot.Add( trfidExtensions );
                // <DTMVariables name="TRFIDDeviceAddress">
                XElement deviceAddress = new XElement( Fdt121Schema.NsFdt + "DtmVariables" );
                deviceAddress.SetAttributeValue( "name", "TRFIDDeviceAddress" );
                trfidExtensions.Add( deviceAddress );
                deviceAddress.Add( CreateStringVariable( "shortTag", "packedAscii" ) );
                deviceAddress.Add( CreateStringVariable( "longTag", "ascii" ) );
                // The names given here are the exact strings the Mode getter switches on. The
                // indexes 0 to 3 are the same ones the Mode setter writes back, so the three
                // places must change together.
                deviceAddress.Add( CreateEnumVariable( "addressingMode", new int[] { 0, 1, 2, 3 }, new string[] { "shortAddress", "shortTag", "longTag", "longAddress" }, null ) );
                deviceAddress.Add( CreateStringVariable( "ipAddress", "ascii" ) );
                deviceAddress.Add( CreateIntVariable( "port", "int" ) );
                deviceAddress.Add( CreateEnumVariable( "ipProtocolVersion", new int[] { 0, 1 }, new string[] { "IPv4", "IPv6" }, null ) );
                deviceAddress.Add( CreateIntVariable( "networkID", "unsigned" ) );
                deviceAddress.Add( CreateIntVariable( "longAddressByte1", "byte" ) );
                deviceAddress.Add( CreateIntVariable( "longAddressByte2", "byte" ) );
                deviceAddress.Add( CreateIntVariable( "longAddressByte3", "byte" ) );
                deviceAddress.Add( CreateIntVariable( "longAddressByte4", "byte" ) );
                deviceAddress.Add( CreateIntVariable( "longAddressByte5", "byte" ) );
                // This variable has no subgroup, which is why its lookups pass null as subGroup.
                // The names are upper-case GUID strings, the form the ActiveProtocolId setter
                // builds with ToString().ToUpper() before comparing. Each entry also gets a
                // descriptor from the third array.
                trfidExtensions.Add( CreateEnumVariable( "activeProtocolId",
                        new int[] { 0, 1, 2, 3, 4, 5 },
                        new string[] {
                            "EFD4AF80-A279-4156-AED6-4B8EB5CE95BB",
                            "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D",
                            "74D29D22-F752-40EF-A747-ACA72C791155",
                            "58001A08-C178-4A59-A76B-9EF9111CB83D",
                            "EF708CB7-A2A1-42AF-890C-15CEB680CC12",
                            "D122D172-F0C7-4B03-965B-512CD4C0871E"
                        },
                        new string[] { "TRFID", "HART FSK", "HART Wireless", "HART RS485", "HART Infrared", "HART IP" } ) );
                // <DTMVariables name="TRFIDNetworkData">
                XElement trfidNetworkData = new XElement( Fdt121Schema.NsFdt + "DtmVariables" );
                trfidNetworkData.SetAttributeValue( "name", "TRFIDNetworkData" );
                trfidExtensions.Add( trfidNetworkData );
                trfidNetworkData.Add( CreateIntVariable( "trfidVersion", "int" ) );
                // The names "0 to 15" and "0 to 63" double as the values matched by the
                // PollingAddressRange getter and written by its setter, together with their
                // indexes 0 and 1.
                trfidNetworkData.Add( CreateEnumVariable( "pollingAddressRange",
                    new int[] { 0, 1 },
                    new string[] { "0 to 15", "0 to 63" },
                    null ) );
            }
            else
            {
                trfidExtensions = GetTRFIDExtensionNode( deviceNode );
            }

            // In create mode the field is always set by this point, so this throw only fires when
            // an existing tree lacks ExportedVariables, its root DtmVariables, or a group named
            // FdtTRFIDExtension.
            if( trfidExtensions == null )
                throw new FdtXmlTransformationException( "Missing mandatory FdtTRFIDExtension in Parameter XML" );

            // Perform check that all values are available
            string tmpString;
            // The values read below are thrown away. The reads exist only so that a missing
            // variable or group, a missing Value/Variant/data element, or an unparsable number
            // raises an exception now instead of on first property access.
            uint tmpInt;
            int tmpIndex;
            tmpString = GetStringVariable( GetVariableNode( "longTag", "TRFIDDeviceAddress" ) );
            tmpString = GetStringVariable( GetVariableNode( "shortTag", "TRFIDDeviceAddress" ) );
            tmpInt = GetIntVariable( GetVariableNode( "longAddressByte1", "TRFIDDeviceAddress" ) );
            tmpInt = GetIntVariable( GetVariableNode( "longAddressByte2", "TRFIDDeviceAddress" ) );
            tmpInt = GetIntVariable( GetVariableNode( "longAddressByte3", "TRFIDDeviceAddress" ) );
            tmpInt = GetIntVariable( GetVariableNode( "longAddressByte4", "TRFIDDeviceAddress" ) );
            tmpInt = GetIntVariable( GetVariableNode( "longAddressByte5", "TRFIDDeviceAddress" ) );
            tmpString = GetEnumVariable( GetVariableNode( "addressingMode", "TRFIDDeviceAddress" ), out tmpIndex );
            // On a freshly built tree the enumerator reads succeed, because CreateEnumVariable
            // gives the selected EnumeratorEntry an index of "0" and a name attribute. The number
            // reads succeed because CreateIntVariable stores "0".
            tmpString = GetEnumVariable( GetVariableNode( "activeProtocolId", null ), out tmpIndex );
            tmpInt = GetIntVariable( GetVariableNode( "trfidVersion", "TRFIDNetworkData" ) );
            tmpString = GetEnumVariable( GetVariableNode( "pollingAddressRange", "TRFIDNetworkData" ), out tmpIndex );
        }

        /// <summary>
        /// Returns a detached DtmVariable with the shape
        /// Value/Variant(dataType=typeName)/StringData(string=""). typeName is written verbatim,
        /// for example "packedAscii" or "ascii", and is not checked.
        /// </summary>
        static XElement CreateStringVariable( string name, string typeName )
        {
            XElement variableNode = new XElement( Fdt121Schema.NsFdt + "DtmVariable" );
            variableNode.SetAttributeValue( "name", name );
            XElement valueNode = new XElement( Fdt121Schema.NsFdt + "Value" );
            XElement variantNode = new XElement( Fdt121Schema.NsFdt + "Variant" );
            variantNode.SetAttributeValue( "dataType", typeName );
            XElement stringNode = new XElement( Fdt121Schema.NsFdt + "StringData" );
            stringNode.SetAttributeValue( "string", "" );
            variableNode.Add( valueNode );
            valueNode.Add( variantNode );
            variantNode.Add( stringNode );
            return variableNode;
        }
        /// <summary>
        /// Same shape as CreateStringVariable, but the leaf is NumberData with number="0". That
        /// default is what lets GetIntVariable's uint.Parse succeed on a new tree.
        /// </summary>
        static XElement CreateIntVariable( string name, string dataType )
        {
            XElement variableNode = new XElement( Fdt121Schema.NsFdt + "DtmVariable" );
            variableNode.SetAttributeValue( "name", name );
            XElement valueNode = new XElement( Fdt121Schema.NsFdt + "Value" );
            XElement variantNode = new XElement( Fdt121Schema.NsFdt + "Variant" );
            variantNode.SetAttributeValue( "dataType", dataType );
            XElement numberNode = new XElement( Fdt121Schema.NsFdt + "NumberData" );
            numberNode.SetAttributeValue( "number", "0" );
            variableNode.Add( valueNode );
            valueNode.Add( variantNode );
            variantNode.Add( numberNode );
            return variableNode;
        }
        /// <summary>
        /// Builds Value/Variant(dataType=enumerator)/EnumeratorVariable. That element holds a
        /// Variable with one selected EnumeratorEntry, followed by EnumeratorEntries listing every
        /// allowed choice. enumName, and enumDescr when it is not null, must be at least as long as
        /// enumIndex, or the loop throws IndexOutOfRangeException.
        /// </summary>
        static XElement CreateEnumVariable( string name, int[] enumIndex, string[] enumName, string[] enumDescr)
        {
            XElement variableNode = new XElement( Fdt121Schema.NsFdt + "DtmVariable" );
            variableNode.SetAttributeValue( "name", name );
            XElement valueNode = new XElement( Fdt121Schema.NsFdt + "Value" );
            XElement variantNode = new XElement( Fdt121Schema.NsFdt + "Variant" );
            variantNode.SetAttributeValue( "dataType", "enumerator" );
            XElement enumNode = new XElement( Fdt121Schema.NsFdt + "EnumeratorVariable" );
            XElement enumVarNode = new XElement( Fdt121Schema.NsFdt + "Variable" );
            // The selected entry starts at index 0 with an empty name. Its name is therefore not
            // copied from the first listed option; it only changes when SetEnumVariable is called.
            XElement entryNode = new XElement( Fdt121Schema.NsFdt + "EnumeratorEntry" );
            entryNode.SetAttributeValue( "index", "0" );
            entryNode.SetAttributeValue( "name", "" );
            XElement entriesNode = new XElement( Fdt121Schema.NsFdt + "EnumeratorEntries" );
            // Entries are written in array order. For example, enumIndex {0,1} with enumName
            // {"IPv4","IPv6"} gives two EnumeratorEntry elements: index="0" name="IPv4" and
            // index="1" name="IPv6".
            for( int i = 0; i < enumIndex.Length; i++ )
            {
                XElement listEntryNode = new XElement( Fdt121Schema.NsFdt + "EnumeratorEntry" );
                listEntryNode.SetAttributeValue( "index", enumIndex[ i ].ToString() );
                listEntryNode.SetAttributeValue( "name", enumName[ i ] );
                if( enumDescr != null ) listEntryNode.SetAttributeValue( "descriptor", enumDescr[ i ] );
                entriesNode.Add( listEntryNode );
            }
            variableNode.Add( valueNode );
            valueNode.Add( variantNode );
            variantNode.Add( enumNode );
            enumNode.Add( enumVarNode );
            enumNode.Add( entriesNode );
            enumVarNode.Add( entryNode );
            return variableNode;
        }

        /// <summary>
        /// Returns null, rather than throwing, when any level is missing, and leaves the error to
        /// the constructor's null check. Only the first ExportedVariables child and its first
        /// DtmVariables child are searched. Among that element's DtmVariables children, the first
        /// one named FdtTRFIDExtension wins.
        /// </summary>
        static XElement GetTRFIDExtensionNode( XElement deviceNode )
        {
            XElement exportedVariables, exportedVarRoot;
            exportedVariables = deviceNode.Element( DtmParameterSchemaTransformer.NsParameters + "ExportedVariables" );
            if( exportedVariables == null ) return null;
            exportedVarRoot = exportedVariables.Element( Fdt121Schema.NsFdt + "DtmVariables" );
            if( exportedVarRoot == null ) return null;
            foreach( XElement dtmVariables in exportedVarRoot.Elements( Fdt121Schema.NsFdt + "DtmVariables" ) )
            {
                XAttribute nameAtt = dtmVariables.Attribute( "name" );
                if( nameAtt != null && nameAtt.Value == "FdtTRFIDExtension" ) return dtmVariables;
            }
            return null;
        }

        /// <summary>
        /// A null or empty subGroup means the variable sits directly in the extension group.
        /// Otherwise the named subgroup is searched. Either way, a missing group or variable
        /// throws, so a non-null result is guaranteed.
        /// </summary>
        XElement GetVariableNode( string variableName, string subGroup )
        {
            XElement group = null;
            if( string.IsNullOrEmpty( subGroup ) ) group = trfidExtensions;
            else
            {
                // The loop does not stop at a match, so if two subgroups share a name, the last
                // one is used.
                foreach( XElement dtmVariables in trfidExtensions.Elements( Fdt121Schema.NsFdt + "DtmVariables" ) )
                {
                    XAttribute nameAtt = dtmVariables.Attribute( "name" );
                    if( nameAtt != null && nameAtt.Value == subGroup ) group = dtmVariables;
                }
            }
            // When subGroup is null the message still includes the separator, for example
            // "DtmVariable /activeProtocolId is missing.".
            if( group == null ) throw new FdtXmlTransformationException( "DtmVariable " + subGroup + "/" + variableName + " is missing." );
            foreach( XElement dtmVariable in group.Elements( Fdt121Schema.NsFdt + "DtmVariable" ) )
            {
                XAttribute nameAtt = dtmVariable.Attribute( "name" );
                if( nameAtt != null && nameAtt.Value == variableName ) return dtmVariable;
            }
            throw new FdtXmlTransformationException( "DtmVariable " + subGroup + "/" + variableName + " is missing." );
        }

        /// <summary>
        /// Follows Value, Variant and StringData to the "string" attribute through the
        /// FdtSchemaTransformer&lt;int&gt; check helpers, and returns that attribute's text
        /// unchanged.
        /// </summary>
        string GetStringVariable( XElement variableNode )
        {
            return FdtSchemaTransformer<int>.GetAttributeWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( variableNode, Fdt121Schema.NsFdt, "Value" ), Fdt121Schema.NsFdt, "Variant" ), Fdt121Schema.NsFdt, "StringData" ), "string" ).Value;
        }
        /// <summary>
        /// Overwrites the existing attribute in place, so the element tree keeps its identity and
        /// only the string value changes.
        /// </summary>
        void SetStringVariable( XElement variableNode, string value )
        {
            FdtSchemaTransformer<int>.GetAttributeWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( variableNode, Fdt121Schema.NsFdt, "Value" ), Fdt121Schema.NsFdt, "Variant" ), Fdt121Schema.NsFdt, "StringData" ), "string" ).SetValue( value );
        }
        /// <summary>
        /// uint.Parse throws FormatException on non-numeric text and OverflowException on a
        /// negative value or one above 4294967295. Values stored for byte-typed variables are not
        /// range-checked here.
        /// </summary>
        uint GetIntVariable( XElement variableNode )
        {
            return uint.Parse( FdtSchemaTransformer<int>.GetAttributeWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( variableNode, Fdt121Schema.NsFdt, "Value" ), Fdt121Schema.NsFdt, "Variant" ), Fdt121Schema.NsFdt, "NumberData" ), "number" ).Value );
        }
        /// <summary>
        /// Writes value.ToString() whatever the declared dataType. For example, LongAddressByte1 =
        /// 300 stores "300".
        /// </summary>
        void SetIntVariable( XElement variableNode, uint value )
        {
            FdtSchemaTransformer<int>.GetAttributeWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( variableNode, Fdt121Schema.NsFdt, "Value" ), Fdt121Schema.NsFdt, "Variant" ), Fdt121Schema.NsFdt, "NumberData" ), "number" ).SetValue( value.ToString() );
        }
        /// <summary>
        /// Reads the selected entry (Value/Variant/EnumeratorVariable/Variable/EnumeratorEntry),
        /// not the EnumeratorEntries list. It returns the entry's name and puts its parsed index in
        /// the out parameter. A non-integer index throws from int.Parse.
        /// </summary>
        string GetEnumVariable( XElement variableNode, out int index )
        {
            XElement enumNode = FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( variableNode, Fdt121Schema.NsFdt, "Value" ), Fdt121Schema.NsFdt, "Variant" ), Fdt121Schema.NsFdt, "EnumeratorVariable" ), Fdt121Schema.NsFdt, "Variable" ), Fdt121Schema.NsFdt, "EnumeratorEntry" );
            XAttribute indexAtt = FdtSchemaTransformer<int>.GetAttributeWithCheck( enumNode, "index" );
            index = int.Parse( indexAtt.Value );
            return FdtSchemaTransformer<int>.GetAttributeWithCheck( enumNode, "name" ).Value;

        }
        /// <summary>
        /// Updates only the selected entry's index and name attributes. Nothing here checks that
        /// the pair appears in EnumeratorEntries, so callers must pass a matching pair.
        /// </summary>
        void SetEnumVariable( XElement variableNode, string valueName, int valueIndex )
        {
            XElement enumNode = FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( FdtSchemaTransformer<int>.GetElementWithCheck( variableNode, Fdt121Schema.NsFdt, "Value" ), Fdt121Schema.NsFdt, "Variant" ), Fdt121Schema.NsFdt, "EnumeratorVariable" ), Fdt121Schema.NsFdt, "Variable" ), Fdt121Schema.NsFdt, "EnumeratorEntry" );
            FdtSchemaTransformer<int>.GetAttributeWithCheck( enumNode, "index" ).SetValue( valueIndex.ToString() );
            FdtSchemaTransformer<int>.GetAttributeWithCheck( enumNode, "name" ).SetValue( valueName );
        }

        /// <summary>
        /// Like every property below, each get or set re-runs the lookup by name, so two accesses
        /// in a row each search the subgroup again.
        /// </summary>
        public string LongTag
        {
            get { return GetStringVariable( GetVariableNode( "longTag", "TRFIDDeviceAddress" ) ); }
            set { SetStringVariable( GetVariableNode( "longTag", "TRFIDDeviceAddress" ), value ); }
        }
        public string ShortTag
        {
            get { return GetStringVariable( GetVariableNode( "shortTag", "TRFIDDeviceAddress" ) ); }
            set { SetStringVariable( GetVariableNode( "shortTag", "TRFIDDeviceAddress" ), value ); }
        }
        public string IpAddress
        {
            get { return GetStringVariable( GetVariableNode( "ipAddress", "TRFIDDeviceAddress" ) ); }
            set { SetStringVariable( GetVariableNode( "ipAddress", "TRFIDDeviceAddress" ), value ); }
        }
        public uint Port
        {
            get { return GetIntVariable( GetVariableNode( "port", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "port", "TRFIDDeviceAddress" ), value ); }
        }
        public uint NetworkID
        {
            get { return GetIntVariable( GetVariableNode( "networkID", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "networkID", "TRFIDDeviceAddress" ), value ); }
        }
        public uint LongAddressByte1
        {
            get { return GetIntVariable( GetVariableNode( "longAddressByte1", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "longAddressByte1", "TRFIDDeviceAddress" ), value ); }
        }
        public uint LongAddressByte2
        {
            get { return GetIntVariable( GetVariableNode( "longAddressByte2", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "longAddressByte2", "TRFIDDeviceAddress" ), value ); }
        }
        public uint LongAddressByte3
        {
            get { return GetIntVariable( GetVariableNode( "longAddressByte3", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "longAddressByte3", "TRFIDDeviceAddress" ), value ); }
        }
        public uint LongAddressByte4
        {
            get { return GetIntVariable( GetVariableNode( "longAddressByte4", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "longAddressByte4", "TRFIDDeviceAddress" ), value ); }
        }
        public uint LongAddressByte5
        {
            get { return GetIntVariable( GetVariableNode( "longAddressByte5", "TRFIDDeviceAddress" ) ); }
            set { SetIntVariable( GetVariableNode( "longAddressByte5", "TRFIDDeviceAddress" ), value ); }
        }
        /// <summary>
        /// The getter maps on the stored name and ignores the index. For example, a selected entry
        /// named "longTag" yields LongTag whatever its index says. A name outside the four listed
        /// throws.
        /// </summary>
        public TRFIDDeviceAddress.AddressingModeSelection Mode
        {
            get
            {
                int index;
                switch( GetEnumVariable( GetVariableNode( "addressingMode", "TRFIDDeviceAddress" ), out index ) )
                {
                    case "shortTag":        return TRFIDDeviceAddress.AddressingModeSelection.ShortTag;
                    case "longTag":         return TRFIDDeviceAddress.AddressingModeSelection.LongTag;
                    case "shortAddress":    return TRFIDDeviceAddress.AddressingModeSelection.ShortAddress;
                    case "longAddress":     return TRFIDDeviceAddress.AddressingModeSelection.LongAddress;
                    default:                throw new FdtXmlTransformationException( "Undefined enum value in addressingMode" );
                }
            }
            set
            {
                // Each case writes the name and index listed for addressingMode in the
                // constructor. A value matching no case falls through and leaves the XML
                // unchanged.
                switch( value )
                {
                    case TRFIDDeviceAddress.AddressingModeSelection.ShortAddress:
                        SetEnumVariable( GetVariableNode( "addressingMode", "TRFIDDeviceAddress" ), "shortAddress", 0 );
                        break;
                    case TRFIDDeviceAddress.AddressingModeSelection.ShortTag:
                        SetEnumVariable( GetVariableNode( "addressingMode", "TRFIDDeviceAddress" ), "shortTag", 1 );
                        break;
                    case TRFIDDeviceAddress.AddressingModeSelection.LongTag:
                        SetEnumVariable( GetVariableNode( "addressingMode", "TRFIDDeviceAddress" ), "longTag", 2 );
                        break;
                    case TRFIDDeviceAddress.AddressingModeSelection.LongAddress:
                        SetEnumVariable( GetVariableNode( "addressingMode", "TRFIDDeviceAddress" ), "longAddress", 3 );
                        break;
                }
            }

        }
        /// <summary>
        /// The getter parses the selected entry's name as a Guid. A name that is not a GUID string
        /// makes the Guid constructor throw FormatException.
        /// </summary>
        public Guid ActiveProtocolId
        {
            get
            {
                int index;
                return new Guid( GetEnumVariable( GetVariableNode( "activeProtocolId", null ), out index ) );
            }
            set
            {
                bool success = false;
                XElement variableNode = GetVariableNode( "activeProtocolId", null );
                if( variableNode == null ) throw new FdtXmlTransformationException( "EnumeratorVariable for <activeProtocolId> is missing" );
                try
                {
                    // Unlike the getters, this walks EnumeratorEntries with plain Element calls. A
                    // missing element, a missing name or index attribute, or a bad index raises an
                    // exception, which the catch below turns into a schema error.
                    foreach( XElement enumVarNode in variableNode.Element( Fdt121Schema.NsFdt + "Value" ).Element( Fdt121Schema.NsFdt + "Variant" ).Element( Fdt121Schema.NsFdt + "EnumeratorVariable" ).Element( Fdt121Schema.NsFdt + "EnumeratorEntries" ).Elements( Fdt121Schema.NsFdt + "EnumeratorEntry" ) )
                    {
                        // Guid.ToString() gives the lower-case hyphenated 36-character form.
                        // Upper-casing it matches the upper-case names stored in the entries, so
                        // the comparison stays case-sensitive on the XML side.
                        if( enumVarNode.Attribute( "name" ).Value == value.ToString().ToUpper() )
                        {
                            // The stored name and index are copied from the matching list entry,
                            // which keeps the selected entry consistent with EnumeratorEntries.
                            SetEnumVariable( variableNode, enumVarNode.Attribute( "name" ).Value, int.Parse( enumVarNode.Attribute( "index" ).Value ) );
                            success = true;
                            break;
                        }
                    }
                }
                catch
                {
                    throw new FdtXmlTransformationException( "EnumeratorVariable for <activeProtocolId> is not according to schema" );
                }
                // Reached when the Guid matches none of the listed entries. In that case the
                // selected entry is left as it was.
                if( !success ) throw new FdtXmlTransformationException( "EnumeratorVariable for <activeProtocolId> is not valid 11" );
            }
        }
        public uint TRFIDVersion
        {
            get { return GetIntVariable( GetVariableNode( "trfidVersion", "TRFIDNetworkData" ) ); }
            set { SetIntVariable( GetVariableNode( "trfidVersion", "TRFIDNetworkData" ), value ); }
        }
        public TRFIDNetworkData.PollingAddressRangeSelection PollingAddressRange
        {
            get
            {
                int index;
                // As with Mode, only the name decides the result; "0 to 15" maps to From_0_to_15
                // and "0 to 63" maps to From_0_to_63.
                switch( GetEnumVariable( GetVariableNode( "pollingAddressRange", "TRFIDNetworkData" ), out index ) )
                {
                    case "0 to 15":     return TRFIDNetworkData.PollingAddressRangeSelection.From_0_to_15;
                    case "0 to 63":     return TRFIDNetworkData.PollingAddressRangeSelection.From_0_to_63;
                    default:            throw new FdtXmlTransformationException( "Undefined enum value in addressingMode" );
                }
            }
            set
            {
                // Writes the name and index pair used when the constructor built
                // pollingAddressRange. Any other enum value writes nothing.
                switch( value )
                {
                    case TRFIDNetworkData.PollingAddressRangeSelection.From_0_to_15:
                        SetEnumVariable( GetVariableNode( "pollingAddressRange", "TRFIDNetworkData" ), "0 to 15", 0 );
                        break;
                    case TRFIDNetworkData.PollingAddressRangeSelection.From_0_to_63:
                        SetEnumVariable( GetVariableNode( "pollingAddressRange", "TRFIDNetworkData" ), "0 to 63", 1 );
                        break;
                }
            }
        }
    }

}
