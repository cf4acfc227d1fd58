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
                return new NoDesignCanvas();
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

    /// <summary>Stands where the diagram could not be hosted: it draws nothing and raises no clicks.</summary>
    internal class NoDesignCanvas : IDesignCanvas
    {
        public event Action<string, string> onElementClicked { add { } remove { } }
        public event Action<string> onAddNEwElementClicked { add { } remove { } }
        public event Action<string> fileDragged { add { } remove { } }
        public void updateMe(ref Project project) { }
        public void updateProjectInfo(ref Project project) { }
        public void SetPanelWidthHeight(int width, int height) { }
        public void showLoading() { }
        public void hideLoading() { }
        public void clearControls() { }
        public void stopAllBlinks() { }
        public void setLanguageNode(XmlNode node) { }
        public void startBlinkSplit() { }
        public void startBlinkBypass() { }
        public void startBlinkRecirculation() { }
        public void startBlinkInjection() { }
        public void startBlinkBoostPressure() { }
        public void startBlinkBackPressure() { }
    }
}
