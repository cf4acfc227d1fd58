/*
 * Pairs a display text with an integer; both can be read and changed after construction through
 * Text and Value.
 */
using System;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    /// <summary>
    /// The attribute lets serializers that honor it write the two private fields directly.
    /// </summary>
    [Serializable]
    public class TextIntegerPair
    {
        private int _integer;
        private string _text;

        public TextIntegerPair(string text, int integer)
        {
            this._text = text;
            this._integer = integer;
        }

        public int Value
        {
            get
            {
                return this._integer;
            }
            set
            {
                this._integer = value;
            }
        }

        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
