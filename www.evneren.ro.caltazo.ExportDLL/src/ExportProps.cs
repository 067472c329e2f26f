/*
 * Holds three independent strings for an export entry as a plain property bag, with each setter
 * storing the value as given and no validation or derived state.
 */
namespace www.evneren.ro.caltazo.ExportDLL
{
    public class ExportProps : object
    {
        private string _NameProp;

        private string _DisplayNameProp;

        private string _Format;

        /// <summary>
        /// All three fields start as null until set.
        /// </summary>
        public ExportProps() : 
                base()
        {
        }

        public string NameProp
        {
            get
            {
                return this._NameProp;
            }
            set
            {
                this._NameProp = value;
            }
        }

        public string DisplayNameProp
        {
            get
            {
                return this._DisplayNameProp;
            }
            set
            {
                this._DisplayNameProp = value;
            }
        }

        /// <summary>
        /// Kept verbatim; nothing in this class reads or checks it.
        /// </summary>
        public string Format
        {
            get
            {
                return this._Format;
            }
            set
            {
                this._Format = value;
            }
        }
    }
}
