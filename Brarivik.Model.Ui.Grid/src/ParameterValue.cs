/*
 * Attribute carrying a Version number that defaults to 1.0.
 */
using System;

namespace Brarivik.Model.Ui.Grid
{
    public class ParameterValue : Attribute
    {
        public ParameterValue()	: base()
        {
            Version = 1.0f;
        }

        public double Version;
    }
}
