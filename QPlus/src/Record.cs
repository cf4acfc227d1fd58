/*
 * Holds one row of eight text values, all filled in by the constructor, each of which can then be
 * read or replaced on its own through a matching property.
 */
namespace QPlus
{
    public class Record
    {
        /// <summary>
        /// Values are kept as given, with no parsing, unit check or null check, so empty or
        /// non-numeric text is stored unchanged.
        /// </summary>
        private string element;
        private string area;
        private string pressure;
        private string flow;
        private string rejection;
        private string concentration;
        private string salt;
        private string recovery;

        /// <summary>
        /// All eight parameters are strings, so passing two in swapped order still compiles but
        /// stores each value under the other's name.
        /// </summary>
        public Record(string element, string area, string pressure, string flow, string rejection, string concentration, string salt, string recovery)
        {
            this.element = element;
            this.area = area;
            this.pressure = pressure;
            this.flow = flow;
            this.rejection = rejection;
            this.concentration = concentration;
            this.salt = salt;
            this.recovery = recovery;
        }

        /// <summary>
        /// Each setter replaces only its own field and leaves the other seven as they were.
        /// </summary>
        public string Element { get => element; set => element = value; }
        public string Area { get => area; set => area = value; }
        public string Pressure { get => pressure; set => pressure = value; }
        public string Flow { get => flow; set => flow = value; }
        public string Rejection { get => rejection; set => rejection = value; }
        public string Concentration { get => concentration; set => concentration = value; }
        public string Salt { get => salt; set => salt = value; }
        public string Recovery { get => recovery; set => recovery = value; }
    }
}
