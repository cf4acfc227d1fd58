/*
 * Holds one parameter on the data side: its value in several forms, its kind, direction and
 * validity. It also maps the value to and from raw memory images, held either as byte arrays or as
 * hex strings.
 */
using System.Runtime.InteropServices;
using System.Windows;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_SpecParameter
    {

        string id { get; }

        IBase_SpecGroup group { get; }

        eParameterKind kind { get; }

        IBase_GuiParameter Gui { get; }

        object value { get; set; }

        object realvalue { get; set; }

        string realvalueForStorage { get; set; }

        bool scriptAccess { get; }

        bool valid { get; }

        object tag { get; set; }

        eParameterDirection direction { get; }

        IBase_SpecParameter Clone();
        bool Compare(IBase_SpecParameter @ref);
        object desc(string fieldname, bool AsScript = false);
        /// <summary>
        /// The array is passed by ref, so the implementation can replace it. StartByte, StartBit
        /// and bitlength locate the data, and byteOrder defaults to eBigEndian out of the three
        /// eByteOrder choices.
        /// </summary>
        bool ExportToByteArrayMapByMemory(ref byte[] target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder=eByteOrder.eBigEndian);
        bool ImportFromByteArrayMapByMemory(ref byte[] source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian);
        bool ExportToHexStringMapByMemory(ref string target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian);
        bool ImportFromHexStringMapByMemory(ref string source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian);
    }
}
