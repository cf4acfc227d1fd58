namespace Fdt.Transformers.TRFID
{
    /// <summary>
    /// XML templates of the FDT/TRFID extended communication schema.
    /// </summary>
    internal static class XmlTemplates
    {
        /// <summary>
        /// Extended ConnectRequest with every attribute at its default: short address 0 addressed by
        /// short address, empty tags, long address 0.0.0.0.0.
        /// </summary>
        internal const string ConnectRequestXmlTemplate =
            "<FDT xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
            "<ConnectRequest xmlns=\"x-schema:#FDTTRFID_ExtendedCommunicationSchema\" systemTag=\"\" addressingMode=\"shortAddress\" shortAddress=\"0\" shortTag=\"\" longTag=\"\"" +
            " longAddressByte1=\"0\" longAddressByte2=\"0\" longAddressByte3=\"0\" longAddressByte4=\"0\" longAddressByte5=\"0\" />" +
            "</FDT>";
    }
}
