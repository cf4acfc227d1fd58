using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml;
using DesignCanvas.Views;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// The calls ucProjectBox makes on the flow diagram (DrawingPanel's ucWPFCanvas).
    /// </summary>
    internal interface IDesignCanvas
    {
        event Action<string, string> onElementClicked;
        event Action<string> onAddNEwElementClicked;
        event Action<string> fileDragged;
        void updateMe(ref Project project);
        void updateProjectInfo(ref Project project);
        void SetPanelWidthHeight(int width, int height);
        void showLoading();
        void hideLoading();
        void clearControls();
        void stopAllBlinks();
        void setLanguageNode(XmlNode node);
        void startBlinkSplit();
        void startBlinkBypass();
        void startBlinkRecirculation();
        void startBlinkInjection();
        void startBlinkBoostPressure();
        void startBlinkBackPressure();
    }

    internal static class DesignCanvasHost
    {
        /// <summary>
        /// Puts the WPF diagram into the panel through an ElementHost. Where WPF cannot be loaded
        /// (Mono has none), the panel stays empty and the returned canvas draws nothing, so the
        /// window and its other controls still work.
        /// </summary>
        internal static IDesignCanvas Host(Panel panel)
        {
            try
            {
                return hostWpf(panel);
            }
            catch (Exception e)
            {
                Console.WriteLine("flow diagram not hosted: " + e.Message);
                return new NoDesignCanvas(panel);
            }
        }

        // Kept apart so that only this call fails where the WPF types are missing.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDesignCanvas hostWpf(Panel panel)
        {
            return new WpfDesignCanvas(panel);
        }
    }

    internal class WpfDesignCanvas : IDesignCanvas
    {
        private readonly ElementHost _DrawingPanel = new ElementHost();
        private readonly ucWPFCanvas _canvas = new ucWPFCanvas();
        public event Action<string, string> onElementClicked;
        public event Action<string> onAddNEwElementClicked;
        public event Action<string> fileDragged;

        internal WpfDesignCanvas(Panel panel)
        {
            _DrawingPanel.Name = "_DrawingPanel";
            _DrawingPanel.Text = "elementHost1";
            _DrawingPanel.TabIndex = 0;
            _DrawingPanel.Child = _canvas;
            panel.Controls.Add(_DrawingPanel);
            _DrawingPanel.Dock = DockStyle.Fill;
            _canvas.onElementClicked += (type, name) => onElementClicked?.Invoke(type, name);
            _canvas.onAddNEwElementClicked += name => onAddNEwElementClicked?.Invoke(name);
            _canvas.fileDragged += path => fileDragged?.Invoke(path);
        }

        public void updateMe(ref Project project) { _canvas.updateMe(ref project); }
        public void updateProjectInfo(ref Project project) { _canvas.updateProjectInfo(ref project); }
        public void SetPanelWidthHeight(int width, int height) { _canvas.SetPanelWidthHeight(width, height); }
        public void showLoading() { _canvas.showLoading(); }
        public void hideLoading() { _canvas.hideLoading(); }
        public void clearControls() { _canvas.clearControls(); }
        public void stopAllBlinks() { _canvas.stopAllBlinks(); }
        public void setLanguageNode(XmlNode node) { _canvas.setLanguageNode(node); }
        public void startBlinkSplit() { _canvas.startBlinkSplit(); }
        public void startBlinkBypass() { _canvas.startBlinkBypass(); }
        public void startBlinkRecirculation() { _canvas.startBlinkRecirculation(); }
        public void startBlinkInjection() { _canvas.startBlinkInjection(); }
        public void startBlinkBoostPressure() { _canvas.startBlinkBoostPressure(); }
        public void startBlinkBackPressure() { _canvas.startBlinkBackPressure(); }
    }

    /// <summary>
    /// Stands where the diagram could not be hosted: a list of the diagram's clickable elements
    /// (feed water, each pass's injection, recirculations, splits, stages and tank, the ERD, raw
    /// water blending, add pass). A double-click raises the click the diagram would; a blink
    /// selects the elements the diagram would make blink.
    /// </summary>
    internal class NoDesignCanvas : IDesignCanvas
    {
        private readonly ListBox lstElements = new ListBox();
        public event Action<string, string> onElementClicked;
        public event Action<string> onAddNEwElementClicked { add { } remove { } }
        public event Action<string> fileDragged { add { } remove { } }

        /// <summary>One element: the click type ucProjectBox handles and the element's name.</summary>
        internal class Element
        {
            internal string Type, Name, Text;
            public override string ToString() { return Text; }
        }

        internal NoDesignCanvas(Panel panel)
        {
            lstElements.Name = "lstElements";
            lstElements.Dock = DockStyle.Fill;
            lstElements.SelectionMode = SelectionMode.MultiExtended;
            // The double-click's first click has made the element the selected one.
            lstElements.DoubleClick += (s, e) =>
            {
                Element el = lstElements.SelectedItem as Element;
                if (el != null) onElementClicked?.Invoke(el.Type, el.Name);
            };
            panel.Controls.Add(lstElements);
        }

        void add(string type, string name, string text)
        {
            lstElements.Items.Add(new Element { Type = type, Name = name, Text = text });
        }

        public void updateMe(ref Project project) { updateProjectInfo(ref project); }

        public void updateProjectInfo(ref Project project)
        {
            lstElements.BeginUpdate();
            lstElements.Items.Clear();
            add("FeedWaterBubble", string.Empty, "Feed water");
            for (int i = 0; i < project.passList.Count; i++)
            {
                if (!project.passList[i].usePass) continue;
                string n = (i + 1).ToString(), pass = "Pass " + n + ": ";
                add("injection", "injection_" + n, pass + "chemical injection");
                for (int j = 0; j < project.passList[i].StageList.Count; j++)
                    add("stage_info_click", "pass" + i + "_stage" + j, pass + "stage " + (j + 1));
                add("recirculation_permeate", "tankRecirculation_" + n, pass + "permeate recirculation");
                add("recirculation_concentrate", "ConcentrationRecirculation_" + n, pass + "concentrate recirculation");
                add("split_simple", "simpleSplit_" + n, pass + "simple split");
                add("split_partial", "partialSplit_" + n, pass + "partial split");
                add("split_simple_bypass", "simpleSplit_" + n + "_bypass", pass + "simple split bypass");
                add("split_partial_bypass", "partialSplit_" + n + "_bypass", pass + "partial split bypass");
                add("Tank_MouseLeftButtonDown", "tank_" + n, pass + "permeate tank");
            }
            if (project.ERD.type == ERDType.TurboCharger) add("TurboChargerClick", "TurboCharger_1", "Energy recovery: turbocharger");
            else add("IsobaricClick", "isobaric_1", "Energy recovery");
            add("rawWaterBlending", string.Empty, "Raw water blending");
            if (project.passList.Count > 2 && !project.passList[2].usePass) add("addPass_mouseLeftButtonDown", "addPass_1", "Add pass");
            lstElements.EndUpdate();
        }

        void blink(Func<string, bool> type)
        {
            lstElements.ClearSelected();
            for (int i = 0; i < lstElements.Items.Count; i++)
                if (type(((Element)lstElements.Items[i]).Type)) lstElements.SetSelected(i, true);
        }

        public void SetPanelWidthHeight(int width, int height) { }
        public void showLoading() { }
        public void hideLoading() { }
        public void clearControls() { }
        public void stopAllBlinks() { lstElements.ClearSelected(); }
        public void setLanguageNode(XmlNode node) { }
        public void startBlinkSplit() { blink(t => t == "split_simple" || t == "split_partial"); }
        public void startBlinkBypass() { blink(t => t.EndsWith("_bypass")); }
        public void startBlinkRecirculation() { blink(t => t.StartsWith("recirculation_")); }
        public void startBlinkInjection() { blink(t => t == "injection"); }
        public void startBlinkBoostPressure() { blink(t => t == "stage_info_click"); }
        public void startBlinkBackPressure() { blink(t => t == "stage_info_click"); }
    }
}
