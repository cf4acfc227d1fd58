/*
 * Holds the option and sub-option bytes of a DCP request block together with the option pair and
 * error byte of its response. Equality and hashing use only the four option bytes, so two
 * instances that differ only in ResponseBlockError compare equal and hash the same.
 */
namespace Brarivik.Protocols.Dcp.Entities
{
    public class DcpBlockOption
    {
        public byte BlockOption { get; set; }
        public byte BlockSubOption { get; set; }
        public byte ResponseOption { get; set; }
        public byte ResponseSubOption { get; set; }
        public byte ResponseBlockError { get; set; }

        public DcpBlockOption()
        {
        }

        public DcpBlockOption(byte newBlockOption, byte newBlockSubOption, byte newResponseOption, byte newResponseSubOption)
        {
            BlockOption = newBlockOption;
            BlockSubOption = newBlockSubOption;
            ResponseOption = newResponseOption;
            ResponseSubOption = newResponseSubOption;
        }

        public DcpBlockOption(byte newBlockOption, byte newBlockSubOption, byte newResponseOption, byte newResponseSubOption, byte newResponseBlockError)
        {
            BlockOption = newBlockOption;
            BlockSubOption = newBlockSubOption;
            ResponseOption = newResponseOption;
            ResponseSubOption = newResponseSubOption;
            ResponseBlockError = newResponseBlockError;
        }

        /// <summary>
        /// Returns false for null or any object that is not a DcpBlockOption; ResponseBlockError is
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if ((obj != null))
            {
                DcpBlockOption option = obj as DcpBlockOption;
                if ((option != null))
                {
                    if (BlockOption == option.BlockOption &&
                        BlockSubOption == option.BlockSubOption &&
                        ResponseOption == option.ResponseOption &&
                        ResponseSubOption == option.ResponseSubOption)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        public bool Equals(DcpBlockOption givenDcpBlockOption)
        {
            // With a null argument the lifted comparison of a byte with null is false, so the &&
            // chain stops and false is returned without dereferencing the argument.
            return BlockOption == givenDcpBlockOption?.BlockOption &&
                   BlockSubOption == givenDcpBlockOption.BlockSubOption &&
                   ResponseOption == givenDcpBlockOption.ResponseOption &&
                   (ResponseSubOption == givenDcpBlockOption.ResponseSubOption);
        }

        public override int GetHashCode()
        {
            // Folds the four bytes with factor 2, for example (1,2,3,4) gives ((1*2+2)*2+3)*2+4 =
            // 26. Different combinations can share a hash, which Equals then tells apart.
            return ((((BlockOption * 2 + BlockSubOption) * 2) + ResponseOption) * 2) + ResponseSubOption;
        }
    }
}
