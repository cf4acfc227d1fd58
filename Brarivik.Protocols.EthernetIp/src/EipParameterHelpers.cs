namespace Brarivik.Protocols.EthernetIp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Brarivik.Common.Logging;

    /// <summary>
    /// Static helper to generate standardized EIP parameter-commands.
    /// </summary>
    public class EipParameterHelpers
    {
        #region associated logger

        /// <summary>
        /// The logger which is used by this class. The source is set to instance type of this class.
        /// This can be achieved with the typeof operator.
        /// </summary>
        /// <remarks>
        /// Make sure that all non-abstract sub-classes explicitly declare their own logger, for this 
        /// pattern to work correctly.
        /// </remarks>
        private static ILog log = LogManager.GetLogger(typeof(EipParameterHelpers));

        #endregion

        /// <summary>
        /// Created lazily on first access, with no locking.
        /// </summary>
        private static EipParameterHelpers _singleEipParameterHelpersInstance = null;

        /// <summary>
        /// Private constructor, use <see cref="HelpersInstance"/> to get the instance.
        /// </summary>
        private EipParameterHelpers()
        {

        }

        /// <summary>
        /// Singleton helper class.
        /// </summary>
        public static EipParameterHelpers HelpersInstance
        {
            get
            {
                if (_singleEipParameterHelpersInstance == null)
                {
                    _singleEipParameterHelpersInstance = new EipParameterHelpers();
                }

                return _singleEipParameterHelpersInstance;
            }
        }

        /// <summary>
        /// Get text from TextId depending on selected language
        /// </summary>
        /// <param name="textId">The identifier of the text</param>
        /// <param name="language">The language of the text</param>
        /// <param name="eipParameterContainer">The object in which the text is searched</param>
        /// <returns>The text with the given identifier and language</returns>
        public string GetTranslation(string textId, string language, EipParameterContainer eipParameterContainer)
        {
            // A missing text is returned as the id wrapped in exclamation marks, for example
            // "!T1!", so it shows up in the UI instead of failing.
            string result = $"!{textId}!";

            try
            {
                // The first entry matching both language and id is used, so later duplicates are
                // ignored. The & operator evaluates both comparisons.
                EipText eipText = eipParameterContainer.Texts.Find(x => x.Language == language & x.TextId == textId);
                if (eipText != null)
                {
                    result = eipText.Text;
                }
                else
                {
                    log.Warn("No translation found for textId = " + textId + " and language = " + language);
                }
            }
            catch (Exception e)
            {
                log.Warn("No translation found for textId = " + textId + " and language = " + language);
                log.Warn(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Get list of the texts of an enum depending on selected language
        /// </summary>
        /// <param name="enumId">The identifier of the Enum</param>
        /// <param name="language">Language of the wished text from the list</param>
        /// <param name="eipParameterContainer">The container with the EthernetIp classes</param>
        /// <returns>List with the Texts of the selected EIP enum</returns>
        public List<string> GetEnumTextsArray(string enumId, string language, EipParameterContainer eipParameterContainer)
        {
            // An unknown enum id gives an empty list. Items keep the same order as in
            // GetEnumValuesArray, so both lists match index by index.
            var eipEnumTexts = new List<string>();
           
            EipEnum eipEnum = eipParameterContainer.Enums.Find(x => x.EnumId == enumId);
            if (eipEnum != null)
            {
                foreach(var eipEnumItem in eipEnum.EnumItems)
                {
                    eipEnumTexts.Add(GetTranslation(eipEnumItem.TextId, language, eipParameterContainer));
                }
            }

            return eipEnumTexts;
        }

        /// <summary>
        /// Get list of the values of an enum
        /// </summary>
        /// <param name="enumId">The identifier of the Enum</param>
        /// <param name="language">The language</param>
        /// <param name="eipParameterContainer">The container with the EthernetIp classes</param>
        /// <returns>List with the values of the selected EIP enum</returns>
        public List<string> GetEnumValuesArray(string enumId, string language, EipParameterContainer eipParameterContainer)
        {
            var eipEnumValues = new List<string>();
            
            EipEnum eipEnum = eipParameterContainer.Enums.Find(x => x.EnumId == enumId);
            if (eipEnum != null)
            {
                foreach (var eipEnumItem in eipEnum.EnumItems)
                {
                    eipEnumValues.Add(eipEnumItem.Value);
                }
            }

            return eipEnumValues;
        }

        /// <summary>
        /// Gets text from EIP enum depending on selected language
        /// </summary>
        /// <param name="enumId">The identifier of the enum from which the text is wished</param>
        /// <param name="value">The value of the EnumItem to get the text for</param>
        /// <param name="language">Language of the wished text from the list</param>
        /// <param name="eipParameterContainer">The selected list (see enter parameter description)</param>
        /// <returns>Text of the selected EIP enum value, null if unknown value</returns>
        public string GetTextForEnumValue(string enumId, string value, string language, EipParameterContainer eipParameterContainer)
        {
            // Returns null when either the enum or the value is unknown. A known value with no
            // text gives the "!id!" placeholder instead.
            string enumValueText = null;

            EipEnum eipEnum = eipParameterContainer.Enums.Find(x => x.EnumId == enumId);
            if (eipEnum != null)
            {
                EipEnumItem eipEnumItem = eipEnum.EnumItems.Find(x => x.Value == value);
                if (eipEnumItem != null)
                {
                    enumValueText = GetTranslation(eipEnumItem.TextId, language, eipParameterContainer);
                }
            }

            return enumValueText;
        }

        /// <summary>
        /// Find the textId to a text
        /// </summary>
        /// <param name="text">The Text for which the TextId is searched</param>
        /// <param name="eipParameterContainer">The container in which the text is searched</param>
        /// <returns>The TextId of the Text, "" if no matching TextId is found</returns>
        public string FindTextIdForText(string text, EipParameterContainer eipParameterContainer)
        {
            // Returns an empty string when nothing matches. The first text with that content is
            // used in any language.
            var textId = "";

            EipText eipText = eipParameterContainer.Texts.Find(x => x.Text == text);
            if (eipText != null)
            {
                textId = eipText.TextId;
            }

            return textId;
        }
    }
}
