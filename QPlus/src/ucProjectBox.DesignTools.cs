using System;
using System.Linq;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    public partial class ucProjectBox
    {
        delegate void updateProjectBoxAllControlsDelegate();
        delegate void showButtonWithOutReportDelegate();

        internal void blinkSplit()
        {
            // Restarts the split counter and leaves bypass mode, so the next split click is
            // handled as a plain split.
            this._splitCount = 0;
            this._bypassMode = false;
            _ucWPFCanvas.startBlinkSplit();
        }

        internal void blinkRecirculation()
        {
            _ucWPFCanvas.startBlinkRecirculation();
        }

        internal void blinkChemicalInjection()
        {
            _ucWPFCanvas.startBlinkInjection();
        }

        internal void blinkBoostPressure()
        {
            _ucWPFCanvas.startBlinkBoostPressure();
        }

        internal void blinkBackPressure()
        {
            _ucWPFCanvas.startBlinkBackPressure();
        }

        /// <summary>
        /// Opens the permeate tank of the named pass ("tank_1", "tank_2"), as a click on the
        /// diagram's tank does.
        /// </summary>
        internal void showTankInfo(string tankName)
        {
            _ucWPFCanvas_onElementClicked("Tank_MouseLeftButtonDown", tankName);
        }

        internal void showRecircIteration()
        {
            // The project box relinks the other dialogs on each update; this one only here.
            _windowRecircIteration.setParent(this);
            _windowRecircIteration.Owner = _parent;
            _windowRecircIteration.ShowDialog();
        }

        internal void showMaxtempwindow()
        {
            _windowMaxTempConfig.Owner = _parent;
            _windowMaxTempConfig.updateProjectInfo();
            _windowMaxTempConfig.ShowDialog();
        }

        internal void showCompaction()
        {
            _windowCompaction.setParent(this);
            _windowCompaction.Owner = _parent;
            _windowCompaction.ShowDialog();
        }

        internal void showCoefficient()
        {
            _windowCoefficient.Owner = _parent;
            _windowCoefficient.ShowDialog();
        }

        static bool sameCondition(editCondition a, editCondition b)
        {
            return a.TDS == b.TDS && a.FeedPressure == b.FeedPressure && a.Recovery == b.Recovery
                && a.Temputure == b.Temputure && a.Ph == b.Ph && a.Boron == b.Boron;
        }

        /// <summary>
        /// Adds the test condition to TestCondition.bin with the next free No, unless one with the
        /// same values is already there.
        /// </summary>
        internal void AddTestCondition(editCondition condition)
        {
            loadEditDatasFromFile();
            if (_Project.editConditionList.Any(x => sameCondition(x, condition))) return;
            condition.No = _Project.editConditionList.Count == 0 ? 1 : _Project.editConditionList.Max(x => x.No) + 1;
            _Project.editConditionList.Add(condition);
            saveTestConditionDataToBinary(_Project.editConditionList);
        }

        /// <summary>The No of the stored test condition with the same values, as products keep it.</summary>
        internal string getTestConditionNumber(editCondition condition)
        {
            return _Project.editConditionList.First(x => sameCondition(x, condition)).No.ToString();
        }

        /// <summary>Adds the product to the product list file with the next free No.</summary>
        internal void AddProduct(products product)
        {
            loadEditDatasFromFile();
            product.No = _Project.editProductList.Count == 0 ? 1 : _Project.editProductList.Max(x => x.No) + 1;
            _Project.editProductList.Add(product);
            saveProductDataToBinary(_Project.editProductList);
        }
    }
}
