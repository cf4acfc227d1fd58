/*
 * Draws an editable process-flow diagram for a Project onto the canvas cv1, and turns clicks on
 * its parts into a single onElementClicked event that carries a type string and an element name.
 * updateProjectInfo is the entry point. It clears the canvas and several element lists, adds the
 * two speech bubbles, calls createPass1 and then createPass2 depending on which passes are in use,
 * places the numbered badges, hides them, and finally sizes the canvas with resizeCanvas. The
 * create methods place stages, pumps, tanks, energy-recovery equipment, split and recirculation
 * markers, polylines and arrows at fixed pixel coordinates. They also fill the lists that the
 * start/stop blink methods loop over. createPass1 must run before createPass2, because createPass2
 * reads _firstConcentrateY to route pass-2 concentrate recirculation below the deeper pass.
 * saveImageAs briefly switches to badge view, renders cv1 to a PNG and then switches back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;

using QPlusLib;
using ValueType = QPlusLib.ValueType;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucWPFCanvas.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucWPFCanvas : UserControl
    {
        /// <summary>
        /// Project currently drawn. updateProjectInfo sets it, and the create methods pass it by
        /// ref to the child controls. It stays null until the first updateProjectInfo call, which
        /// is why resizeCanvas checks it before reading the pass lists.
        /// </summary>
        Project _Project;
        /// <summary>
        /// Language node whose attributes supply localized button text. Every read of it sits
        /// inside a try/catch, so a null node or a missing attribute leaves the default text ("+
        /// Add Pass") in place instead of failing the redraw.
        /// </summary>
        XmlNode _node;
        /// <summary>
        /// Canvas Y of the first stage in every pass. The later stages of a pass are stacked below
        /// it using _termBetweenStages.
        /// </summary>
        private const double _stageStartY = 96;
        /// <summary>
        /// Vertical gap between the bottom of one stage and the top of the next. Example: a first
        /// stage at 96 with Height 200 puts the second stage at 96 + 200 + 86 = 382.
        /// </summary>
        private const double _termBetweenStages = 86;
        /// <summary>
        /// Starts blinking on the non-bypass split markers, partial and simple, of every pass drawn
        /// so far. The bypass markers live in separate lists and are driven by startBlinkBypass.
        /// </summary>
        public void startBlinkSplit()
        {
            foreach (ucPartialSplit item in _partialSplitList)
            {
                item.startBlink();
            }
            foreach (ucSimpleSplit item in _simpleSplitList)
            {
                item.startBlink();
            }
        }
        /// <summary>
        /// Counterpart of startBlinkSplit; walks the same two lists and stops each marker.
        /// </summary>
        public void stopBlinkSplit()
        {
            foreach (ucPartialSplit item in _partialSplitList)
            {
                item.stopBlink();
            }
            foreach (ucSimpleSplit item in _simpleSplitList)
            {
                item.stopBlink();
            }
        }

        /// <summary>
        /// Starts blinking on the bypass split markers. createPass1 and createPass2 each add one
        /// partial and one simple bypass marker to these lists, even though the markers start
        /// hidden.
        /// </summary>
        public void startBlinkBypass()
        {
            foreach (ucPartialSplit item in _partialSplitBypassList)
            {
                item.startBlink();
            }
            foreach (ucSimpleSplit item in _simpleSplitBypassList)
            {
                item.startBlink();
            }
        }
        /// <summary>
        /// Stops blinking on the bypass markers held in the two bypass lists.
        /// </summary>
        public void stopBlinkBypass()
        {
            foreach (ucPartialSplit item in _partialSplitBypassList)
            {
                item.stopBlink();
            }
            foreach (ucSimpleSplit item in _simpleSplitBypassList)
            {
                item.stopBlink();
            }
        }

        /// <summary>
        /// Starts blinking on all recirculation markers. The concentrate and permeate markers of
        /// each drawn pass are in these lists whether they are visible or hidden.
        /// </summary>
        public void startBlinkRecirculation()
        {
            foreach (ucRecirculationConcentrate item in _recirculationConcentrateList)
            {
                item.startBlink();
            }
            foreach (ucRecirculationPermeate item in _recirculationPermeateList)
            {
                item.startBlink();
            }
        }
        /// <summary>
        /// Stops the blinking started by startBlinkRecirculation on both recirculation lists.
        /// </summary>
        public void stopBlinkRecirculation()
        {
            foreach (ucRecirculationConcentrate item in _recirculationConcentrateList)
            {
                item.stopBlink();
            }
            foreach (ucRecirculationPermeate item in _recirculationPermeateList)
            {
                item.stopBlink();
            }
        }

        /// <summary>
        /// Starts blinking on each chemical injection control. Injections hidden because the pass
        /// uses no chemical are still in the list and receive the call.
        /// </summary>
        public void startBlinkInjection()
        {
            foreach (ucReagent item in _injectionList)
            {
                item.startBlink();
            }
        }
        /// <summary>
        /// Stops blinking on every injection control in _injectionList.
        /// </summary>
        public void stopBlinkInjection()
        {
            foreach (ucReagent item in _injectionList)
            {
                item.stopBlink();
            }
        }

        /// <summary>
        /// Blinks the back-pressure part of each stage. _stageList holds the stages of every drawn
        /// pass, so all passes blink together.
        /// </summary>
        public void startBlinkBackPressure()
        {
            foreach (ucStage item in _stageList)
            {
                item.startBlinkBackPressure();
            }
        }
        /// <summary>
        /// Stops the back-pressure blink on every stage in _stageList.
        /// </summary>
        public void stopBlinkBackPressure()
        {
            foreach (ucStage item in _stageList)
            {
                item.stopBlinkBackPressure();
            }
        }

        /// <summary>
        /// Blinks the boost-pressure part of each stage in all drawn passes.
        /// </summary>
        public void startBlinkBoostPressure()
        {
            foreach (ucStage item in _stageList)
            {                
                item.startBlinkBoostPressure();
            }
        }
        /// <summary>
        /// Stops the boost-pressure blink on every stage.
        /// </summary>
        public void stopBlinkBoostPressure()
        {
            foreach (ucStage item in _stageList)
            {
                item.stopBlinkBoostPressure();
            }
        }


        /// <summary>
        /// Shared brushes. The constructor assigns their colors, and the same instances are reused
        /// as the Stroke of every line drawn. Blue strokes the feed and permeate lines, and yellow
        /// strokes the concentrate lines.
        /// </summary>
        private SolidColorBrush _blueBrush = new SolidColorBrush();
        private SolidColorBrush _yellowBrush = new SolidColorBrush();
        /// <summary>
        /// White brush for the thin side polylines drawn 3 px either side of some pass-2 lines.
        /// </summary>
        private SolidColorBrush _sideLineBrush = new SolidColorBrush();
        //최소 캔버스 사이즈 
        private double _canvasMinWidth = 0;
        /// <summary>
        /// Horizontal offset subtracted from several fixed positions and from the minimum widths.
        /// Example: the feed-water bubble lands at 77 - 37 = 40.
        /// </summary>
        private double _leftMargin = 37;
        /// <summary>
        /// Top Y of the last stage placed by createPass1. createPass2 compares it with
        /// _secondConcentrateY to choose how low the pass-2 concentrate return line must run.
        /// </summary>
        private double _firstConcentrateY = 0;
        private double _secondConcentrateY = 0;
        private double _thirdConcentrateY = 0;

        //인터페이스 객체 저장
        List<ucReagent> _injectionList = new List<ucReagent>();
        /// <summary>
        /// Every stage control of every drawn pass, in drawing order. It is used for blinking, for
        /// language updates, and for showing or hiding the stages' add buttons.
        /// </summary>
        List<ucStage> _stageList = new List<ucStage>();
        /// <summary>
        /// Stages of the pass currently being drawn. createPass2 clears it first, so the connecting
        /// arrows are only drawn between stages of the same pass.
        /// </summary>
        List<ucStage> _stageListForArrow = new List<ucStage>();
        /// <summary>
        /// Markers registered while drawing so the blink methods can reach them. Each create method
        /// adds its own markers here, hidden or not.
        /// </summary>
        List<ucRecirculationConcentrate> _recirculationConcentrateList = new List<ucRecirculationConcentrate>();
        List<ucRecirculationPermeate> _recirculationPermeateList = new List<ucRecirculationPermeate>();
        /// <summary>
        /// Non-bypass split markers. They are only created when a following pass exists: pass 1
        /// adds them when not Direct and pass 2 is used, and pass 2 adds them when pass 3 is used.
        /// </summary>
        List<ucPartialSplit> _partialSplitList = new List<ucPartialSplit>();
        List<ucSimpleSplit> _simpleSplitList = new List<ucSimpleSplit>();
        /// <summary>
        /// Bypass split markers, one partial and one simple per drawn pass. updateProjectInfo does
        /// not clear these two lists along with the others.
        /// </summary>
        List<ucPartialSplit> _partialSplitBypassList = new List<ucPartialSplit>();
        List<ucSimpleSplit> _simpleSplitBypassList = new List<ucSimpleSplit>();


        //숫자 넘버링 객체 
        ucNumber no1_1 = new ucNumber();
        /// <summary>
        /// Numbered badges. They are created once with the control and reused on each redraw.
        /// cv1.Children.Clear detaches them, and updateProjectInfo adds the ones it needs back.
        /// Their Canvas.Top and Canvas.Left values stay on the objects between redraws.
        /// </summary>
        ucNumber no1_2 = new ucNumber();
        ucNumber no1_3 = new ucNumber();
        ucNumber no1_4 = new ucNumber();
        ucNumber no1_5 = new ucNumber();

        ucNumber no1_6 = new ucNumber();
        ucNumber no1_7 = new ucNumber();
        ucNumber no1_8 = new ucNumber();


        /// <summary>
        /// Pass-2 badges. They are placed and attached only when pass 2 is in use.
        /// </summary>
        ucNumber no2_1 = new ucNumber();
        ucNumber no2_2 = new ucNumber();
        ucNumber no2_3 = new ucNumber();
        ucNumber no2_4 = new ucNumber();
        ucNumber no2_5 = new ucNumber();

        ucNumber no2_6 = new ucNumber();
        ucNumber no2_7 = new ucNumber();
        ucNumber no2_8 = new ucNumber();

        /// <summary>
        /// Pass-3 badges, attached only when pass 3 is in use. They sit at x positions from 1395 to
        /// 2086.
        /// </summary>
        ucNumber no3_1 = new ucNumber();
        ucNumber no3_2 = new ucNumber();
        ucNumber no3_3 = new ucNumber();
        ucNumber no3_4 = new ucNumber();
        ucNumber no3_5 = new ucNumber();

        ucNumber no3_6 = new ucNumber();
        ucNumber no3_7 = new ucNumber();
        ucNumber no3_8 = new ucNumber();

        /// <summary>
        /// Badges labelled "6" for the permeate split of pass 1 and pass 2. updateProjectInfo
        /// attaches them only when the matching split has a value.
        /// </summary>
        ucNumber no6_1 = new ucNumber();
        ucNumber no6_2 = new ucNumber();

        //말풍선 제어 객체
        ucFeedWater_speechBubble bubble = new ucFeedWater_speechBubble();
        ucSCFTotal bubble1 = new ucSCFTotal();

        //2Pss 추가버튼 목록
        List<Button> _addPsssBtnList = new List<Button>();
        /// <summary>
        /// Sets a white background so rendered images are not transparent, and assigns the brush
        /// colors used by every line drawn later.
        /// </summary>
        public ucWPFCanvas()
        {
            InitializeComponent();
            this.Background = new SolidColorBrush(Colors.White);
            _blueBrush.Color = Color.FromRgb(0, 197, 246);
            _yellowBrush.Color = Color.FromRgb(211, 202, 102);
            _sideLineBrush.Color = Colors.White;
        }



        /// <summary>
        /// Stores the language node and pushes the localized text to the add-pass buttons and to
        /// each stage. Each update runs through Dispatcher.Invoke, which blocks until the UI thread
        /// has run it, so this method can be called from another thread. Any exception, such as a
        /// missing attribute, ends the whole loop silently, and items not yet reached keep their
        /// old text.
        /// </summary>
        public void setLanguageNode(XmlNode node)
        {
            try
            {
                _node = node;
                foreach (Button btn in _addPsssBtnList)
                {
                    // Invoke runs synchronously, so the lambda finishes before the next button is
                    // handled.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
                        btn.Content = _node.Attributes["Main_Diagram_1stPass_AddPass2"].Value.ToString();
                    }));
                }
                
                // Stages receive the node through their own setLanguageNode. New stages also
                // receive it while being created in createPass1 and createPass2.
                foreach(ucStage stage in _stageList)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
                        stage.setLanguageNode(_node);
                    }));
                }                
            }
            catch
            {

            }
        }

        /// <summary>
        /// Size of the hosting panel, supplied by SetPanelWidthHeight. showLoading uses it to make
        /// the loading overlay cover the visible area plus a margin.
        /// </summary>
        private int _panelWidth = 0;
        private int _panelHeight = 0;

        /// <summary>
        /// Rebuilds the whole diagram from the given project. It detaches every element from cv1,
        /// recreates the bubbles, draws pass 1 and then pass 2 as the pass flags demand, and places
        /// the number badges. It then hides the badges for editing mode and resizes the canvas. It
        /// indexes passList[0] through passList[2] directly, so it expects the project to contain
        /// at least three passes.
        /// </summary>
        public void updateProjectInfo(ref Project project)
        {
            _Project = project;
            // These lists are refilled by createPass1 and createPass2 below. Without clearing
            // them, blink and language calls would also reach controls from the previous drawing.
            _injectionList.Clear();
            _stageList.Clear();
            _stageListForArrow.Clear();

            _recirculationConcentrateList.Clear();
            _recirculationPermeateList.Clear();
            _simpleSplitList.Clear();
            _partialSplitList.Clear();

            // Removes every shape, control and badge from the earlier drawing, including the
            // reused ucNumber instances, so they can be added again below without already having a
            // parent.
            cv1.Children.Clear();

            //말풍선 추가
            bubble = new ucFeedWater_speechBubble();
            bubble.setCanvas(this);
            bubble.setProject(ref _Project);
            bubble.Name = "bubble";
            bubble.Width = 330;
            bubble.Height = 31;
            bubble.MouseLeftButtonDown += Bubble_MouseLeftButtonDown;
            cv1.Children.Add(bubble);
            // Left is 77 - 37 = 40. The bubble is 330 wide and sits at the very top of the canvas.
            Canvas.SetLeft(bubble, 77 - _leftMargin);
            Canvas.SetTop(bubble, 1);

            //말풍선 추가
            bubble1 = new ucSCFTotal();
            bubble1.setCanvas(this);
            bubble1.setProject(ref _Project);
            bubble1.Name = "bubbleSCF";
            bubble1.Width = 125;
            bubble1.Height = 31;

            cv1.Children.Add(bubble1);
            // Left is 89 + 11 - 37 = 63, and top is 40, just under the feed-water bubble.
            Canvas.SetLeft(bubble1, 89 + 11 - _leftMargin);
            Canvas.SetTop(bubble1, 40);

            ///////////////////////////////////
            listbox1.Items.Add("_Project.passList.Count:" + _Project.passList.Count);
            // Only three combinations draw anything: pass 1 only, passes 1 and 2, or passes 1, 2
            // and 3. With all three passes in use, the code draws pass 1 and pass 2 and widens the
            // canvas to 2572 - 37 = 2535. Any other combination, for example pass 1 unused, draws
            // no pass and keeps the _canvasMinWidth from the previous call.
            if (_Project.passList[0].usePass && _Project.passList[1].usePass == false && _Project.passList[2].usePass == false)
            {
                createPass1();
                // With one pass, the minimum width becomes 896 - 37 = 859.
                _canvasMinWidth = 896 - _leftMargin;
            }
            if (_Project.passList[0].usePass && _Project.passList[1].usePass == true && _Project.passList[2].usePass == false)
            {
                createPass1();
                createPass2();
                // With two passes, the minimum width becomes 1792 - 37 = 1755.
                _canvasMinWidth = 1792 - _leftMargin;
            }
            if (_Project.passList[0].usePass && _Project.passList[1].usePass == true && _Project.passList[2].usePass == true)
            {
                createPass1();
                createPass2();
                _canvasMinWidth = 2572 - _leftMargin;
            }

            //1pass number 출력
            if (_Project.passList[0].usePass)
            {
                //5개
                no1_1.Width = 30;
                no1_1.Height = 30;
                no1_1.No.Content = "1";
                cv1.Children.Add(no1_1);
                Canvas.SetTop(no1_1, 70);
                Canvas.SetLeft(no1_1, 1);

                no1_2.Width = 30;
                no1_2.Height = 30;
                no1_2.No.Content = "2";
                cv1.Children.Add(no1_2);
                Canvas.SetTop(no1_2, 125);
                Canvas.SetLeft(no1_2, 110);

                no1_3.Width = 30;
                no1_3.Height = 30;
                no1_3.No.Content = "3";
                cv1.Children.Add(no1_3);
                Canvas.SetTop(no1_3, 125);
                Canvas.SetLeft(no1_3, 295);

                // Badge 4's top steps by 183 per stage: 200 + 183 × (count − 1). For example, 3
                // stages gives 566 and 8 stages gives 1481. A count outside 1 to 8 sets no Top, so
                // the badge keeps whatever Top it had from an earlier redraw.
                int totalStags = _Project.passList[0].StageList.Count;
                no1_4.Width = 30;
                no1_4.Height = 30;
                no1_4.No.Content = "4";
                Canvas.SetLeft(no1_4, 532);
                if (totalStags == 1)
                {
                    Canvas.SetTop(no1_4, 200);
                }
                else if (totalStags == 2)
                {
                    Canvas.SetTop(no1_4, 383);
                }
                else if (totalStags == 3)
                {
                    Canvas.SetTop(no1_4, 566);
                }
                else if (totalStags == 4)
                {
                    Canvas.SetTop(no1_4, 749);
                }
                else if (totalStags == 5)
                {
                    Canvas.SetTop(no1_4, 932);
                }
                else if (totalStags == 6)
                {
                    Canvas.SetTop(no1_4, 1115);
                }
                else if (totalStags == 7)
                {
                    Canvas.SetTop(no1_4, 1298);
                }
                else if (totalStags == 8)
                {
                    Canvas.SetTop(no1_4, 1481);
                }
                cv1.Children.Add(no1_4);


                no1_5.Width = 30;
                no1_5.Height = 30;
                no1_5.No.Content = "5";
                cv1.Children.Add(no1_5);
                Canvas.SetTop(no1_5, 125);
                Canvas.SetLeft(no1_5, 618);
            }

            //2pass number 출력
            if (_Project.passList[1].usePass)
            {
                no2_1.Width = 30;
                no2_1.Height = 30;
                no2_1.No.Content = "1";
                cv1.Children.Add(no2_1);
                Canvas.SetTop(no2_1, 125);
                Canvas.SetLeft(no2_1, 835);

                no2_2.Width = 30;
                no2_2.Height = 30;
                no2_2.No.Content = "2";
                cv1.Children.Add(no2_2);
                Canvas.SetTop(no2_2, 125);
                Canvas.SetLeft(no2_2, 910);

                no2_3.Width = 30;
                no2_3.Height = 30;
                no2_3.No.Content = "3";
                cv1.Children.Add(no2_3);
                Canvas.SetTop(no2_3, 125);
                Canvas.SetLeft(no2_3, 1070);

                // Pass-2 badge 4 uses the same 183-px step for 1 to 4 stages. Any other count,
                // including 0 or more than 4, falls into the else branch and uses 932.
                int totalStags = _Project.passList[1].StageList.Count;
                no2_4.Width = 30;
                no2_4.Height = 30;
                no2_4.No.Content = "4";
                Canvas.SetLeft(no2_4, 1309);
                if (totalStags == 1)
                {
                    Canvas.SetTop(no2_4, 200);
                }
                else if (totalStags == 2)
                {
                    Canvas.SetTop(no2_4, 383);
                }
                else if (totalStags == 3)
                {
                    Canvas.SetTop(no2_4, 566);
                }
                else if (totalStags == 4)
                {
                    Canvas.SetTop(no2_4, 749);
                }
                else
                {
                    Canvas.SetTop(no2_4, 932);
                }
                cv1.Children.Add(no2_4);

                no2_5.Width = 30;
                no2_5.Height = 30;
                no2_5.No.Content = "5";
                cv1.Children.Add(no2_5);
                Canvas.SetTop(no2_5, 125);
                Canvas.SetLeft(no2_5, 618);
            }

            //3pass number 출력
            if (_Project.passList[2].usePass)
            {
                no3_1.Width = 30;
                no3_1.Height = 30;
                no3_1.No.Content = "1";
                cv1.Children.Add(no3_1);
                Canvas.SetTop(no3_1, 125);
                Canvas.SetLeft(no3_1, 1612);

                no3_2.Width = 30;
                no3_2.Height = 30;
                no3_2.No.Content = "2";
                cv1.Children.Add(no3_2);
                Canvas.SetTop(no3_2, 125);
                Canvas.SetLeft(no3_2, 1687);

                no3_3.Width = 30;
                no3_3.Height = 30;
                no3_3.No.Content = "3";
                cv1.Children.Add(no3_3);
                Canvas.SetTop(no3_3, 125);
                Canvas.SetLeft(no3_3, 1847);

                // Pass-3 badge 4 follows the same table as pass 2: 1 to 4 stages step by 183, and
                // anything else uses 932.
                int totalStags = _Project.passList[2].StageList.Count;
                no3_4.Width = 30;
                no3_4.Height = 30;
                no3_4.No.Content = "4";
                Canvas.SetLeft(no3_4, 2086);
                if (totalStags == 1)
                {
                    Canvas.SetTop(no3_4, 200);
                }
                else if (totalStags == 2)
                {
                    Canvas.SetTop(no3_4, 383);
                }
                else if (totalStags == 3)
                {
                    Canvas.SetTop(no3_4, 566);
                }
                else if (totalStags == 4)
                {
                    Canvas.SetTop(no3_4, 749);
                }
                else
                {
                    Canvas.SetTop(no3_4, 932);
                }
                cv1.Children.Add(no3_4);

                no3_5.Width = 30;
                no3_5.Height = 30;
                no3_5.No.Content = "5";
                cv1.Children.Add(no3_5);
                Canvas.SetTop(no3_5, 125);
                Canvas.SetLeft(no3_5, 1395);

            }

            //permeate split1
            if (_Project.passList[0].PermeateSplitInfo.Simple > 0 || _Project.passList[0].PermeateSplitInfo.Partial > 0)
            {
                no6_1.Width = 30;
                no6_1.Height = 30;
                no6_1.No.Content = "6";
                cv1.Children.Add(no6_1);
                Canvas.SetTop(no6_1, 40);
                Canvas.SetLeft(no6_1, 850);
            }

            //permeate split2
            if (_Project.passList[1].PermeateSplitInfo.Partial > 0)
            {
                no6_2.Width = 30;
                no6_2.Height = 30;
                no6_2.No.Content = "6";
                cv1.Children.Add(no6_2);
                Canvas.SetTop(no6_2, 30);
                Canvas.SetLeft(no6_2, 1627);
            }

            // A simple split places the same badge at top 40. If a partial split already added it,
            // the Contains check prevents a second Add, which WPF would reject because the element
            // already has a parent. When both splits are positive, the badge ends at top 40.
            if (_Project.passList[1].PermeateSplitInfo.Simple > 0)
            {
                no6_2.Width = 30;
                no6_2.Height = 30;
                no6_2.No.Content = "6";
                if (!cv1.Children.Contains(no6_2))
                {
                    cv1.Children.Add(no6_2);
                }
                Canvas.SetTop(no6_2, 40);
                Canvas.SetLeft(no6_2, 1627);
            }
                       

            // Badges were attached above but start hidden; they only appear in showNumberIcon,
            // which saveImageAs calls. resizeCanvas runs last so it sees the new _canvasMinWidth
            // and stage counts.
            hideNumberIcon();
            resizeCanvas();
        }

        /// <summary>
        /// Switches to editing view. The feed-water bubble is shown, every number badge is hidden,
        /// and the add-pass buttons and the stages' add buttons are shown. Because the badges are
        /// only hidden and not removed, showNumberIcon can bring them back without a redraw.
        /// </summary>
        public void hideNumberIcon()
        {
            try
            {
                bubble.Visibility = System.Windows.Visibility.Visible;
            }
            catch
            {
            }
            no1_1.Visibility = System.Windows.Visibility.Hidden;
            no1_2.Visibility = System.Windows.Visibility.Hidden;
            no1_3.Visibility = System.Windows.Visibility.Hidden;
            no1_4.Visibility = System.Windows.Visibility.Hidden;
            no1_5.Visibility = System.Windows.Visibility.Hidden;
            no6_1.Visibility = System.Windows.Visibility.Hidden;

            no2_1.Visibility = System.Windows.Visibility.Hidden;
            no2_2.Visibility = System.Windows.Visibility.Hidden;
            no2_3.Visibility = System.Windows.Visibility.Hidden;
            no2_4.Visibility = System.Windows.Visibility.Hidden;
            no2_5.Visibility = System.Windows.Visibility.Hidden;
            no6_2.Visibility = System.Windows.Visibility.Hidden;

            no3_1.Visibility = System.Windows.Visibility.Hidden;
            no3_2.Visibility = System.Windows.Visibility.Hidden;
            no3_3.Visibility = System.Windows.Visibility.Hidden;
            no3_4.Visibility = System.Windows.Visibility.Hidden;
            no3_5.Visibility = System.Windows.Visibility.Hidden;

            // Each add-pass button in the list is made visible. The list is empty when pass 2 is
            // already in use.
            foreach (Button btn in _addPsssBtnList)
            {
                btn.Visibility = System.Windows.Visibility.Visible;
            }

            // Each stage re-shows its own add button.
            foreach (ucStage stage in _stageList)
            {
                stage.ShowAddStagebutton();
            }
        }
        /// <summary>
        /// Switches to image-export view, the inverse of hideNumberIcon. The bubble, the add-pass
        /// buttons and the stage add buttons are hidden, and the badges are shown. Badge 6 for pass
        /// 1 appears only when UsePermeateSplit is true and at least one split amount is positive.
        /// A badge that updateProjectInfo did not attach stays off the canvas even when set to
        /// Visible.
        /// </summary>
        public void showNumberIcon()
        {
            try
            {
                bubble.Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }

            foreach (Button btn in _addPsssBtnList)
            {
                btn.Visibility = System.Windows.Visibility.Hidden;
            }

            foreach (ucStage stage in _stageList)
            {
                stage.HideAddStagebutton();
            }

            no1_1.Visibility = System.Windows.Visibility.Visible;
            no1_2.Visibility = System.Windows.Visibility.Visible;
            no1_3.Visibility = System.Windows.Visibility.Visible;
            no1_4.Visibility = System.Windows.Visibility.Visible;
            no1_5.Visibility = System.Windows.Visibility.Visible;
            if (_Project.passList[0].PermeateSplitInfo.UsePermeateSplit == true && (_Project.passList[0].PermeateSplitInfo.Partial > 0 || _Project.passList[0].PermeateSplitInfo.Simple > 0))
            {
                no6_1.Visibility = System.Windows.Visibility.Visible;
            }

            // Pass-2 badges are made visible only when pass 2 is in use.
            if (_Project.passList[1].usePass)
            {

                no2_1.Visibility = System.Windows.Visibility.Visible;
                no2_2.Visibility = System.Windows.Visibility.Visible;
                no2_3.Visibility = System.Windows.Visibility.Visible;
                no2_4.Visibility = System.Windows.Visibility.Visible;
                no2_5.Visibility = System.Windows.Visibility.Visible;
                if (_Project.passList[0].PermeateSplitInfo.UsePermeateSplit == true && (_Project.passList[0].PermeateSplitInfo.Partial > 0 || _Project.passList[0].PermeateSplitInfo.Simple > 0))
                {
                    no6_2.Visibility = System.Windows.Visibility.Visible;
                }
            }
            if (_Project.passList[1].usePass)
            {
                no3_1.Visibility = System.Windows.Visibility.Visible;
                no3_2.Visibility = System.Windows.Visibility.Visible;
                no3_3.Visibility = System.Windows.Visibility.Visible;
                no3_4.Visibility = System.Windows.Visibility.Visible;
                no3_5.Visibility = System.Windows.Visibility.Visible;

            }
        }

        /// <summary>
        /// Moves keyboard focus to listbox1 before raising "FeedWaterBubble" with an empty name.
        /// When no handler is attached, neither happens.
        /// </summary>
        private void Bubble_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                listbox1.Focus();
                onElementClicked("FeedWaterBubble", string.Empty);
            }
        }

        /// <summary>
        /// Draws pass 1: the feed icon, the stages stacked at x=347, arrows between stages, the
        /// pump, the equipment chosen by ERD type, the injection, the recirculation and split
        /// markers, the tank, the add-pass button, the split and recirculation lines, and finally
        /// the raw-water blending line. nextTop and pss1_StageH end the stage loop holding the top
        /// and height of the last stage. Several later positions, such as the turbo charger, the
        /// ERD box and the concentrate line, are measured from them.
        /// </summary>
        private void createPass1()
        {
            // pss1_StageH holds the height of the previous stage, and nextTop holds the top of the
            // last placed stage. Both start at 0 so the first stage can be handled as a special
            // case.
            double pss1_StageH = 0;
            //stage 추가
            double curTop = 0;
            double nextTop = 0;

            //원수 인터페이스
            ucFeedWaterIcon icon = new ucFeedWaterIcon();
            // The feed icon sits in the top-left corner. pline31 later runs from the bottom centre
            // of the icon down to the main feed line.
            icon.Width = 33;
            icon.Height = 33;
            cv1.Children.Add(icon);
            Canvas.SetLeft(icon, 0);
            Canvas.SetTop(icon, 0);

            //stage 추가
            for (int i = 0; i < _Project.passList[0].StageList.Count; ++i)
            {
                // Stage i of pass 0 is named "pass0_stage{i}". That name is what later reaches
                // Stage_onElementClicked through the stage's own events. The language node is set
                // before setProject. A failure there is ignored, so the stage keeps its default
                // text.
                ucStage stage = new ucStage();
                stage.Name = "pass0_stage" + i.ToString();
                stage.Width = 258;
                stage.setCanvas(this);
                try
                {
                    stage.setLanguageNode(_node);
                }
                catch { }
                stage.setProject(ref _Project, 0, i);
                cv1.Children.Add(stage);
                stage.onElementClicked += Stage_onElementClicked;
                stage.onAddNEwElementClicked += Stage_onAddNEwElementClicked;
                Canvas.SetLeft(stage, 347);
                // The first stage goes to _stageStartY. Each later stage goes to the previous top
                // + previous height + 86. Example with two stages of Height 200: the tops are 96
                // and 382, and _firstConcentrateY ends at 382. With a single stage, it ends at 96
                // + 0 = 96.
                if (i == 0)
                {
                    Canvas.SetTop(stage, _stageStartY);
                    nextTop = _stageStartY;
                    curTop = nextTop + pss1_StageH;
                    _firstConcentrateY = curTop;
                }
                else
                {
                    curTop = nextTop + pss1_StageH + _termBetweenStages;
                    Canvas.SetTop(stage, curTop);
                    nextTop = curTop;
                    _firstConcentrateY = curTop;
                }
                // The height is read before stage.updateHeight() runs. The spacing of the next
                // stage therefore uses the Height value set during setProject.
                pss1_StageH = stage.Height;
                addLog(string.Format("stage({0}) added", i.ToString()));
                stage.updateHeight();

                _stageList.Add(stage);
                _stageListForArrow.Add(stage);
            }

            // Every stage after the first gets an upward blue arrow at its top edge, 355 px right
            // of the stage's left. At x=347 that is 702. stageIndex only serves to skip the first
            // stage.
            int stageIndex = 0;
            foreach (ucStage stage in _stageListForArrow)
            {
                if (stageIndex == 0)
                {
                    stageIndex++;
                    continue;
                }
                ucArrowBlueTop arrow = new ucArrowBlueTop();
                arrow.Width = 7;
                arrow.Height = 27;
                double left = Canvas.GetLeft(stage) + 355;
                double top = Canvas.GetTop(stage);
                cv1.Children.Add(arrow);
                Canvas.SetLeft(arrow, left);

                Canvas.SetTop(arrow, top);
            }

            //구조물 추가
            ucPump pump = new ucPump();
            pump.Name = "pump_1";
            pump.Width = 118;
            pump.Height = 111;
            cv1.Children.Add(pump);
            pump.setProject(ref _Project);
            Canvas.SetTop(pump, 121);
            Canvas.SetLeft(pump, 127);
            Panel.SetZIndex(pump, 9999);
            if (_Project.ERD.type == ERDType.Pump)
            {
                Canvas.SetLeft(pump, 37);
            }
            if (_Project.ERD.type == ERDType.Isobaric)
            {
                Canvas.SetLeft(pump, 72);
            }

            //pump
            double PssTerm1 = 140;
            Point p0 = new Point(145, PssTerm1);
            Point p1 = new Point(380, PssTerm1);

            // The Pump branch draws a turbo charger below the last stage, with a blue detour and
            // yellow lines. The Isobaric branch draws the ERD box with its blue and yellow lines.
            // Any other type draws a straight blue line with one arrow.
            switch (_Project.ERD.type)
            {
                case ERDType.Pump:
                    //터보차져 추가
                    ucTurboCharger turbo = new ucTurboCharger();
                    turbo.Width = 142;
                    turbo.Height = 70;
                    turbo.Name = "TurboCharger_1";
                    turbo.MouseLeftButtonDown += TurboCharger_MouseLeftButtonDown;
                    cv1.Children.Add(turbo);
                    // The turbo charger sits 90 px below the last stage's bottom. Example: a
                    // single stage at 96 with Height 200 gives 96 + 200 + 90 = 386.
                    Canvas.SetTop(turbo, nextTop + pss1_StageH + 90);
                    Canvas.SetLeft(turbo, 191);

                    //라인 4개
                    Polyline pline11 = new Polyline();
                    pline11.StrokeThickness = 3;
                    pline11.Stroke = _blueBrush;

                    pline11.Points.Add(p0);
                    pline11.Points.Add(new Point(161, PssTerm1));
                    pline11.Points.Add(new Point(161, Canvas.GetTop(turbo) + 43));
                    pline11.Points.Add(new Point(234, Canvas.GetTop(turbo) + 43));
                    pline11.Points.Add(new Point(234, PssTerm1));
                    pline11.Points.Add(p1);

                    Panel.SetZIndex(pline11, -9999);
                    cv1.Children.Add(pline11);

                    //화살표 파란 위로
                    ucArrowBlueBottom arrow1 = new ucArrowBlueBottom();
                    arrow1.Width = 7;
                    arrow1.Height = 27;
                    cv1.Children.Add(arrow1);
                    // Subtracting 3.5, half the arrow's 7-px width, centres the vertical arrows on
                    // the lines at x=161 and x=234.
                    Canvas.SetLeft(arrow1, 161 - 3.5);
                    Canvas.SetTop(arrow1, Canvas.GetTop(turbo) - 20);

                    //화살표 파란 아래로
                    ucArrowBlueTop arrow2 = new ucArrowBlueTop();
                    arrow2.Width = 7;
                    arrow2.Height = 27;
                    cv1.Children.Add(arrow2);
                    Canvas.SetLeft(arrow2, 234 - 3.5);
                    Canvas.SetTop(arrow2, Canvas.GetTop(turbo) - 70);


                    //샤샤샥 노란 라인
                    Polyline pline12 = new Polyline();
                    pline12.Stroke = _yellowBrush;
                    pline12.StrokeThickness = 3;

                    // With the charger at left 191 and width 142, the yellow line runs from x=548
                    // left to x=288 at the charger's top. It then goes down 43, back right to
                    // x=548, and 100 px further down.
                    pline12.Points.Add(new Point(Canvas.GetLeft(turbo) + turbo.Width + 215, Canvas.GetTop(turbo)));
                    pline12.Points.Add(new Point(Canvas.GetLeft(turbo) + turbo.Width - 45, Canvas.GetTop(turbo)));
                    pline12.Points.Add(new Point(Canvas.GetLeft(turbo) + turbo.Width - 45, Canvas.GetTop(turbo) + 43));
                    pline12.Points.Add(new Point(Canvas.GetLeft(turbo) + turbo.Width + 215, Canvas.GetTop(turbo) + 43));
                    pline12.Points.Add(new Point(Canvas.GetLeft(turbo) + turbo.Width + 215, Canvas.GetTop(turbo) + 143));

                    Panel.SetZIndex(pline12, -9999);
                    cv1.Children.Add(pline12);

                    //화살표
                    ucArrowYellowLeft arrow3 = new ucArrowYellowLeft();
                    arrow3.Width = 27;
                    arrow3.Height = 7;
                    cv1.Children.Add(arrow3);
                    // Both yellow arrows sit at x = 191 + 142 + 80 = 413 and are raised by 3.5 so
                    // they are centred on the two horizontal yellow segments.
                    Canvas.SetLeft(arrow3, Canvas.GetLeft(turbo) + turbo.Width + 80);
                    Canvas.SetTop(arrow3, Canvas.GetTop(turbo) - 3.5);

                    //화살표
                    ucArrowYellowRight arrow4 = new ucArrowYellowRight();
                    arrow4.Width = 27;
                    arrow4.Height = 7;
                    cv1.Children.Add(arrow4);
                    Canvas.SetLeft(arrow4, Canvas.GetLeft(turbo) + turbo.Width + 80);
                    Canvas.SetTop(arrow4, Canvas.GetTop(turbo) + 43 - 3.5);
                    break;
                case ERDType.Isobaric:
                    //작은 선 그리기
                    Line pline20 = new Line();
                    pline20.StrokeThickness = 3;
                    pline20.Stroke = _blueBrush;
                    pline20.X1 = p0.X;
                    pline20.Y1 = p0.Y;
                    pline20.X2 = p1.X;
                    pline20.Y2 = p1.Y;

                    Panel.SetZIndex(pline20, -9999);
                    cv1.Children.Add(pline20);

                    //아이소바릭 창치 만들기
                    ucErd erd = new ucErd();
                    erd.Width = 176;
                    erd.Height = 55;
                    erd.Name = "isobaric_1";
                    erd.MouseLeftButtonDown += Isobaric_MouseLeftButtonDown;
                    cv1.Children.Add(erd);
                    // The ERD box goes 100 px below the last stage's bottom. Its vertical centre
                    // line is used below as top + 55/2 + 10 = top + 37.5.
                    Canvas.SetTop(erd, nextTop + pss1_StageH + 100);
                    Canvas.SetLeft(erd, 227);

                    //통과라인인
                    Polyline pline21 = new Polyline();
                    pline21.Stroke = _blueBrush;
                    pline21.StrokeThickness = 3;
                    // This blue line drops from the main line at x=63 to the ERD's mid level and
                    // runs right to x=230, just past the box's left edge at 227.
                    pline21.Points.Add(new Point(63, PssTerm1));
                    pline21.Points.Add(new Point(63, (Canvas.GetTop(erd) + (erd.Height / 2)) + 10));
                    pline21.Points.Add(new Point(230, (Canvas.GetTop(erd) + (erd.Height / 2)) + 10));
                    Panel.SetZIndex(pline21, -9999);
                    cv1.Children.Add(pline21);

                    //화살표
                    ucArrowBlueRight arrow20 = new ucArrowBlueRight();
                    arrow20.Width = 27;
                    arrow20.Height = 7;
                    cv1.Children.Add(arrow20);
                    Canvas.SetLeft(arrow20, 120);
                    Canvas.SetTop(arrow20, (Canvas.GetTop(erd) + (erd.Height / 2)) + 10 - 3.5);

                    //통과라인인
                    Polyline pline22 = new Polyline();
                    pline22.Stroke = _blueBrush;
                    pline22.StrokeThickness = 3;

                    // This blue line leaves the box's top near its left edge (x=232), rises 11 px,
                    // moves left to x=202 and climbs to the main feed line. The arrow below is
                    // centred on x = 202 - 3.5.
                    pline22.Points.Add(new Point(Canvas.GetLeft(erd) + 5, Canvas.GetTop(erd)));
                    pline22.Points.Add(new Point(Canvas.GetLeft(erd) + 5, Canvas.GetTop(erd) - 11));
                    pline22.Points.Add(new Point(Canvas.GetLeft(erd) - 25, Canvas.GetTop(erd) - 11));
                    pline22.Points.Add(new Point(Canvas.GetLeft(erd) - 25, PssTerm1));

                    Panel.SetZIndex(pline22, -9999);
                    cv1.Children.Add(pline22);

                    //화살표
                    ucArrowBlueTop arrow21 = new ucArrowBlueTop();
                    arrow21.Width = 7;
                    arrow21.Height = 27;
                    cv1.Children.Add(arrow21);
                    Canvas.SetLeft(arrow21, (Canvas.GetLeft(erd) - 25) - 3.5);
                    Canvas.SetTop(arrow21, Canvas.GetTop(erd) - 100);

                    //통과라인인
                    Polyline pline23 = new Polyline();
                    pline23.Stroke = _yellowBrush;
                    pline23.StrokeThickness = 3;

                    // Yellow line from the box's top-right (227 + 176 - 5 = 398), up 11 px and
                    // across to x = 227 + 176 + 143 = 546.
                    pline23.Points.Add(new Point(Canvas.GetLeft(erd) + erd.Width - 5, Canvas.GetTop(erd)));
                    pline23.Points.Add(new Point(Canvas.GetLeft(erd) + erd.Width - 5, Canvas.GetTop(erd) - 11));
                    pline23.Points.Add(new Point(Canvas.GetLeft(erd) + erd.Width + 143, Canvas.GetTop(erd) - 11));

                    Panel.SetZIndex(pline23, -9999);
                    cv1.Children.Add(pline23);

                    //통과라인인
                    Polyline pline24 = new Polyline();
                    pline24.Stroke = _yellowBrush;
                    pline24.StrokeThickness = 3;

                    // A second yellow line leaves the box's right edge at mid level, runs to x=546
                    // and drops 100 px.
                    pline24.Points.Add(new Point(Canvas.GetLeft(erd) + erd.Width, Canvas.GetTop(erd) + (erd.Height / 2) + 10));
                    pline24.Points.Add(new Point(Canvas.GetLeft(erd) + erd.Width + 143, Canvas.GetTop(erd) + (erd.Height / 2) + 10));
                    pline24.Points.Add(new Point(Canvas.GetLeft(erd) + erd.Width + 143, Canvas.GetTop(erd) + (erd.Height / 2) + 10 + 100));

                    Panel.SetZIndex(pline24, -9999);
                    cv1.Children.Add(pline24);

                    //화살표
                    ucArrowYellowLeft arrow22 = new ucArrowYellowLeft();
                    arrow22.Width = 27;
                    arrow22.Height = 7;
                    cv1.Children.Add(arrow22);
                    Canvas.SetLeft(arrow22, (Canvas.GetLeft(erd) + erd.Width - 5) + 70);
                    Canvas.SetTop(arrow22, (Canvas.GetTop(erd) - 11) - 3.5);

                    //화살표
                    ucArrowYellowRight arrow23 = new ucArrowYellowRight();
                    arrow23.Width = 27;
                    arrow23.Height = 7;
                    cv1.Children.Add(arrow23);
                    Canvas.SetLeft(arrow23, (Canvas.GetLeft(erd) + erd.Width - 5) + 70);
                    Canvas.SetTop(arrow23, (Canvas.GetTop(erd) + (erd.Height / 2) + 10) - 3.5);
                    break;
                default:
                    // Default case: a straight blue feed line with one arrow at x = 380/2 + 67 =
                    // 257, centred vertically on y=140.
                    Line pline30 = new Line();
                    pline30.StrokeThickness = 3;
                    pline30.Stroke = _blueBrush;
                    pline30.X1 = p0.X;
                    pline30.Y1 = p0.Y;
                    pline30.X2 = p1.X;
                    pline30.Y2 = p1.Y;

                    Panel.SetZIndex(pline30, -9999);
                    cv1.Children.Add(pline30);

                    //화살표
                    ucArrowBlueRight arrow30 = new ucArrowBlueRight();
                    arrow30.Width = 27;
                    arrow30.Height = 7;
                    cv1.Children.Add(arrow30);
                    Canvas.SetLeft(arrow30, (pline30.X2 / 2) + 67);
                    Canvas.SetTop(arrow30, pline30.Y1 - (arrow30.Height / 2));
                    break;
            }


            // Joins the bottom centre of the feed icon (16.5, 33) down to y=140 and across to p0,
            // closing the feed path on every ERD branch.
            Polyline pline31 = new Polyline();
            pline31.Stroke = _blueBrush;
            pline31.StrokeThickness = 3;
            pline31.Points.Add(new Point(icon.Width / 2, icon.Height));
            pline31.Points.Add(new Point(icon.Width / 2, PssTerm1));
            pline31.Points.Add(new Point(p0.X, PssTerm1));

            Panel.SetZIndex(pline31, -9999);
            cv1.Children.Add(pline31);

            //reagent Injection
            ucReagent injection = new ucReagent();
            // The injection goes at x=217, or at x=287 when the ERD type is Pump. It is always
            // added to _injectionList and hidden when pass 1 uses no chemical, so blinking still
            // reaches it.
            injection.Name = "injection_1";
            injection.Width = 85;
            injection.Height = 72;
            injection.setProject(_Project);
            cv1.Children.Add(injection);
            Canvas.SetLeft(injection, 217);
            Canvas.SetTop(injection, 65);
            if (_Project.ERD.type == ERDType.Pump)
            {
                Canvas.SetLeft(injection, 287);
            }
            _injectionList.Add(injection);
            if (_Project.passList[0].Chemical.useChemical == false)
            {
                injection.Visibility = System.Windows.Visibility.Hidden;
            }
            injection.onElementClicked += Injection_onElementClicked;


            //permeate recirculation
            ucRecirculationPermeate tankRecirculation1 = new ucRecirculationPermeate();
            // Marker for permeate recirculation near the tank. Either check is enough to hide it:
            // recirculation off, or a permeate amount of zero.
            tankRecirculation1.Name = "tankRecirculation_1";
            tankRecirculation1.Width = 20;
            tankRecirculation1.Height = 20;
            cv1.Children.Add(tankRecirculation1);
            Canvas.SetLeft(tankRecirculation1, 777);
            Canvas.SetTop(tankRecirculation1, 100);
            _recirculationPermeateList.Add(tankRecirculation1);
            tankRecirculation1.onElementClicked += TankRecirculation_1_onElementClicked;
            if (_Project.passList[0].RecirculationInfo.UseRecirculation == false)
            {
                tankRecirculation1.Visibility = System.Windows.Visibility.Hidden;
            }
            if (_Project.passList[0].RecirculationInfo.Permeate == 0)
            {
                tankRecirculation1.Visibility = System.Windows.Visibility.Hidden;
            }

            //concentration recirculation
            ucRecirculationConcentrate ConcentrationRecirculation1 = new ucRecirculationConcentrate();
            ConcentrationRecirculation1.Name = "ConcentrationRecirculation_1";
            ConcentrationRecirculation1.Width = 20;
            ConcentrationRecirculation1.Height = 20;
            cv1.Children.Add(ConcentrationRecirculation1);
            // Marker for concentrate recirculation at x = 470 + 52 = 522, placed 165 px below the
            // last stage's top. It is hidden when recirculation is off or the concentrate amount
            // is zero.
            Canvas.SetLeft(ConcentrationRecirculation1, 470 + 52);
            Canvas.SetTop(ConcentrationRecirculation1, nextTop + 165);
            _recirculationConcentrateList.Add(ConcentrationRecirculation1);
            ConcentrationRecirculation1.onElementClicked += ConcentrationRecirculation_1_onElementClicked;
            if (_Project.passList[0].RecirculationInfo.UseRecirculation == false)
            {
                ConcentrationRecirculation1.Visibility = System.Windows.Visibility.Hidden;
            }
            if (_Project.passList[0].RecirculationInfo.Concentrate == 0)
            {
                ConcentrationRecirculation1.Visibility = System.Windows.Visibility.Hidden;
            }

            //partial split for Direct
            if (_Project.Direct == false && _Project.passList[1].usePass == true)
            {
                // Split markers for pass 1 are only created when the project is not Direct and
                // pass 2 is in use. They start hidden and are revealed only by their own logic or
                // by blinking.
                ucPartialSplit partialSplit2 = new ucPartialSplit();
                partialSplit2.Name = "partialSplit_1";
                partialSplit2.Width = 20;
                partialSplit2.Height = 20;
                cv1.Children.Add(partialSplit2);
                Canvas.SetLeft(partialSplit2, 317);
                Canvas.SetTop(partialSplit2, 96);
                _partialSplitList.Add(partialSplit2);
                partialSplit2.onElementClicked += PartialSplit_1_onElementClicked;
                partialSplit2.Visibility = System.Windows.Visibility.Hidden;

                ucSimpleSplit simpleSplit2 = new ucSimpleSplit();
                simpleSplit2.Name = "simpleSplit_1";
                simpleSplit2.Width = 20;
                simpleSplit2.Height = 20;
                cv1.Children.Add(simpleSplit2);
                Canvas.SetTop(simpleSplit2, 100);
                Canvas.SetLeft(simpleSplit2, 811);
                _simpleSplitList.Add(simpleSplit2);
                simpleSplit2.onElementClicked += SimpleSplit_1_onElementClicked;
                simpleSplit2.Visibility = System.Windows.Visibility.Hidden;
            }

            //partial bypass 
            ucPartialSplit partialSplitForBypass2 = new ucPartialSplit();
            partialSplitForBypass2.Name = "partialSplit_1_bypass";
            partialSplitForBypass2.Width = 20;
            partialSplitForBypass2.Height = 20;
            cv1.Children.Add(partialSplitForBypass2);
            Canvas.SetLeft(partialSplitForBypass2, 317);
            Canvas.SetTop(partialSplitForBypass2, 96);
            _partialSplitBypassList.Add(partialSplitForBypass2);
            partialSplitForBypass2.onElementClicked += PartialSplit_1_bypass_onElementClicked;
            partialSplitForBypass2.Visibility = System.Windows.Visibility.Hidden;

            //simple bypass 
            ucSimpleSplit simpleSplitForBypass2 = new ucSimpleSplit();
            simpleSplitForBypass2.Name = "simpleSplit_1_bypass";
            simpleSplitForBypass2.Width = 20;
            simpleSplitForBypass2.Height = 20;
            cv1.Children.Add(simpleSplitForBypass2);
            Canvas.SetTop(simpleSplitForBypass2, 100);
            Canvas.SetLeft(simpleSplitForBypass2, 811);
            _simpleSplitBypassList.Add(simpleSplitForBypass2);
            simpleSplitForBypass2.onElementClicked += SimpleSplit_1_bypass_onElementClicked;
            simpleSplitForBypass2.Visibility = System.Windows.Visibility.Hidden;


            //for direct
            if (_Project.Direct == false)
            {
                //permeate tank
                ucTank tank = new ucTank();
                // The permeate tank is only drawn when the project is not Direct. Its click raises
                // "Tank_MouseLeftButtonDown" with the name "tank_1".
                tank.Name = "tank_1";
                tank.Width = 90;
                tank.Height = 112;
                cv1.Children.Add(tank);
                Canvas.SetTop(tank, 121);
                Canvas.SetLeft(tank, 761);
                tank.setProject(ref _Project, 0);
                tank.MouseLeftButtonDown += Tank_MouseLeftButtonDown;
            }


            // The list is rebuilt here. When pass 2 is already in use, no button is created and
            // the list stays empty.
            _addPsssBtnList.Clear();
            if (_Project.passList[1].usePass == false)
            {
                //2pass 추가
                Button btn = new Button();
                btn.Name = "addPass_1";
                btn.Width = 90;
                btn.Height = 20;
                btn.FontSize = 11;
                btn.Content = "+ Add Pass";
                btn.FontFamily = new FontFamily("Arial");
                _addPsssBtnList.Add(btn);
                try
                {
                    // Localized caption from the language node. If _node is null or the attribute
                    // is missing, the caption stays "+ Add Pass".
                    btn.Content = _node.Attributes["Main_Diagram_1stPass_AddPass2"].Value.ToString();                    
                }
                catch
                {
                    
                }
                cv1.Children.Add(btn);
                Canvas.SetTop(btn, 131);
                Canvas.SetLeft(btn, 845);
                // A click raises "addPass_mouseLeftButtonDown" with the button name "addPass_1".
                btn.Click += new RoutedEventHandler(AddPass_Click);
            }




            //Partial permeate split
            if (_Project.passList[0].PermeateSplitInfo.Partial > 0)
            {
                // Partial split line: from the stage's left edge (347,132) left to x=327, then up
                // to y=56. Without bypass, it continues right to x=1582 and down to y=126, into
                // the next pass. The line and its label both raise "split_partial" for
                // "partialSplit_1".
                Polyline pline13 = new Polyline();
                pline13.Stroke = _blueBrush;
                pline13.StrokeThickness = 3;

                pline13.Points.Add(new Point(347, 132)); //R
                pline13.Points.Add(new Point(327, 132)); //L
                pline13.Points.Add(new Point(327, 56)); //Top
                if (_Project.passList[0].PermeateSplitInfo.useBypass == false)
                {
                    pline13.Points.Add(new Point(1582, 56));
                    pline13.Points.Add(new Point(1582, 126));
                }

                Panel.SetZIndex(pline13, -9999);
                cv1.Children.Add(pline13);
                pline13.MouseLeftButtonDown += PartialSplitLine_MouseLeftButtonDown;

                // The arrow is always created and positioned, but it is only attached to the
                // canvas without bypass. With bypass, the positioning has no visible effect.
                ucArrowBlueRight arrow5 = new ucArrowBlueRight();
                arrow5.Width = 27;
                arrow5.Height = 7;
                if (_Project.passList[0].PermeateSplitInfo.useBypass == false)
                {
                    cv1.Children.Add(arrow5);
                }
                Canvas.SetLeft(arrow5, 927);
                Canvas.SetTop(arrow5, 52.5);

            
                Label label1 = new Label();
                label1.FontFamily = new FontFamily("Segoe UI");
                label1.FontSize = 12;
                // A percent value shows rounded to two decimals, e.g. 12.3456 shows "12.35 %".
                // Otherwise, the stored flow is converted to the current flow unit for display and
                // followed by that unit's label.
                if (_Project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                {
                    label1.Content = (Math.Round(_Project.passList[0].PermeateSplitInfo.Partial, 2) + " %");
                }
                else
                {
                    label1.Content = Math.Round(QPlusLib.Q_Conversion.flowChangeForPrint(_Project.passList[0].PermeateSplitInfo.Partial, _Project.nowUnit.Flow, false), 2) + " " + QPlusLib.Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                }
                label1.MouseLeftButtonDown += PartialSplitLine_MouseLeftButtonDown;
                cv1.Children.Add(label1);
                Canvas.SetLeft(label1, 327);
                Canvas.SetTop(label1, 56);
                Panel.SetZIndex(label1, 9999);
            }

            //simple permeate split
            if (_Project.passList[0].PermeateSplitInfo.Simple > 0)
            {
                // Simple split line: it rises from (805,126) to y=56. Without bypass, it runs to
                // x=1582 and down to y=126, and its arrow at x=1177 is attached.
                Polyline pline14 = new Polyline();
                pline14.Stroke = _blueBrush;
                pline14.StrokeThickness = 3;

                pline14.Points.Add(new Point(805, 126));
                pline14.Points.Add(new Point(805, 56));
                if (_Project.passList[0].PermeateSplitInfo.useBypass == false)
                {
                    pline14.Points.Add(new Point(1582, 56));
                    pline14.Points.Add(new Point(1582, 126));
                }

                Panel.SetZIndex(pline14, -9999);
                cv1.Children.Add(pline14);
                pline14.MouseLeftButtonDown += SimpleSplitLine_MouseLeftButtonDown;

                ucArrowBlueRight arrow6 = new ucArrowBlueRight();
                arrow6.Width = 27;
                arrow6.Height = 7;
                if (_Project.passList[0].PermeateSplitInfo.useBypass == false)
                {
                    cv1.Children.Add(arrow6);
                }
                Canvas.SetLeft(arrow6, 1177);
                Canvas.SetTop(arrow6, 52.5);




                Label label2 = new Label();
                label2.FontFamily = new FontFamily("Segoe UI");
                label2.FontSize = 12;
                if (_Project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                {
                    label2.Content = Math.Round(_Project.passList[0].PermeateSplitInfo.Simple, 2) + " %";
                }
                else
                {
                    label2.Content = Math.Round(QPlusLib.Q_Conversion.flowChangeForPrint(_Project.passList[0].PermeateSplitInfo.Simple, _Project.nowUnit.Flow, false), 2) + " " + QPlusLib.Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                }
                label2.MouseLeftButtonDown += SimpleSplitLine_MouseLeftButtonDown;
                cv1.Children.Add(label2);
                Canvas.SetLeft(label2, 805);
                Canvas.SetTop(label2, 56);
                Panel.SetZIndex(label2, 9999);
            }

            //recirculation
            if (_Project.passList[0].RecirculationInfo.UseRecirculation == true)
            {
                // Permeate recirculation line: from (800,126) up to y=91, left to x=37, and down
                // to y=141, ending on the feed line at the start of the pass.
                if (_Project.passList[0].RecirculationInfo.Permeate > 0)
                {
                    Polyline permeatePline1 = new Polyline();
                    permeatePline1.Stroke = _blueBrush;
                    permeatePline1.StrokeThickness = 3;

                    permeatePline1.Points.Add(new Point(800, 126));
                    permeatePline1.Points.Add(new Point(800, 91));
                    permeatePline1.Points.Add(new Point(37, 91));
                    permeatePline1.Points.Add(new Point(37, 141));

                    Panel.SetZIndex(permeatePline1, -9999);
                    cv1.Children.Add(permeatePline1);
                    permeatePline1.MouseLeftButtonDown += PermeateRecirculationLine_MouseLeftButtonDown;

                    ucArrowBlueLeft arrow7 = new ucArrowBlueLeft();
                    arrow7.Width = 27;
                    arrow7.Height = 7;
                    cv1.Children.Add(arrow7);
                    Canvas.SetLeft(arrow7, 655);
                    Canvas.SetTop(arrow7, 87.5);

                    Label permeateRecirculationValueLabel = new Label();
                    if (_Project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                    {
                        permeateRecirculationValueLabel.Content = Math.Round(_Project.passList[0].RecirculationInfo.Permeate, 2) + " %";
                    }
                    else
                    {
                        permeateRecirculationValueLabel.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[0].RecirculationInfo.Permeate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                    }
                    permeateRecirculationValueLabel.MouseLeftButtonDown += PermeateRecirculationLine_MouseLeftButtonDown;
                    cv1.Children.Add(permeateRecirculationValueLabel);
                    Canvas.SetLeft(permeateRecirculationValueLabel, 800);
                    Canvas.SetTop(permeateRecirculationValueLabel, 91);
                }


                // Concentrate recirculation is only drawn for the Direct ERD type, and only when
                // the concentrate amount is positive. The line starts at x=548, 184 px below the
                // last stage's top. It returns at x = 87 + 50 = 137 when set before the pump, or
                // 177 + 50 = 227 when set after, and climbs to y = 141.
                if (_Project.passList[0].RecirculationInfo.Concentrate > 0 && _Project.ERD.type == ERDType.Direct)
                {
                    Polyline concentratePline1 = new Polyline();
                    concentratePline1.Stroke = _yellowBrush;
                    concentratePline1.StrokeThickness = 3;

                    concentratePline1.Points.Add(new Point(548, nextTop + 184));
                    double beforeAfterValue = 50;
                    if (_Project.passList[0].RecirculationInfo.pumpBeforeAfter == beforeAfterPump.Before)
                    {
                        concentratePline1.Points.Add(new Point(87 + beforeAfterValue, nextTop + 184));
                        concentratePline1.Points.Add(new Point(87 + beforeAfterValue, p0.Y + 1));
                    }
                    else
                    {
                        concentratePline1.Points.Add(new Point(177 + beforeAfterValue, nextTop + 184));
                        concentratePline1.Points.Add(new Point(177 + beforeAfterValue, p0.Y + 1));
                    }

                    Panel.SetZIndex(concentratePline1, -9999);
                    cv1.Children.Add(concentratePline1);
                    concentratePline1.MouseLeftButtonDown += ConcentrateRecirculationLine_MouseLeftButtonDown;

                    ucArrowYellowLeft arrow8 = new ucArrowYellowLeft();
                    arrow8.Width = 27;
                    arrow8.Height = 7;
                    cv1.Children.Add(arrow8);
                    Canvas.SetLeft(arrow8, 327);
                    Canvas.SetTop(arrow8, nextTop + 184 - 3.5);

                    Label concentrateRecirculationValueLabel = new Label();
                    concentrateRecirculationValueLabel.FontFamily = new FontFamily("Segoe UI");
                    concentrateRecirculationValueLabel.FontSize = 12;
                    if (_Project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                    {
                        concentrateRecirculationValueLabel.Content = Math.Round(_Project.passList[0].RecirculationInfo.Concentrate, 2) + " %";
                    }
                    else
                    {
                        concentrateRecirculationValueLabel.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[0].RecirculationInfo.Concentrate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                    }
                    concentrateRecirculationValueLabel.MouseLeftButtonDown += ConcentrateRecirculationLine_MouseLeftButtonDown;
                    cv1.Children.Add(concentrateRecirculationValueLabel);
                    Canvas.SetLeft(concentrateRecirculationValueLabel, 548);
                    // The label sits 20 px above the horizontal segment at x=548, where the
                    // concentrate line starts.
                    Canvas.SetTop(concentrateRecirculationValueLabel, nextTop + 184 - 20);
                }
            }

            // Raw water blending is drawn last. It is drawn only when the project's blending value
            // is positive.
            drawRawWaterBlending();
        }

        /// <summary>
        /// Re-raises a stage's add-element request to this control's subscribers, unchanged, if any
        /// are attached.
        /// </summary>
        private void Stage_onAddNEwElementClicked(string name)
        {
            if(onAddNEwElementClicked != null)
            {
                onAddNEwElementClicked(name);
            }
        }

        /// <summary>
        /// Handler signature for the add-element request, which carries the name given by the
        /// stage.
        /// </summary>
        public delegate void addNewElementHandler(string name);
        public event addNewElementHandler onAddNEwElementClicked;

        /// <summary>
        /// Forwards a click on a simple bypass marker as "split_simple_bypass", together with the
        /// marker's own name.
        /// </summary>
        private void SimpleSplit_1_bypass_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_simple_bypass", name);
            }
        }

        

        /// <summary>
        /// Forwards a click on a partial bypass marker as "split_partial_bypass".
        /// </summary>
        private void PartialSplit_1_bypass_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_partial_bypass", name);
            }
        }

        /// <summary>
        /// Classifies a stage click by its name. A name containing ":pressure" or equal to
        /// "ucPressure" becomes "stage_pressure_click". A name containing ":backpressure" or equal
        /// to "ucBackPressure" becomes "stage_backpressure_click". Any other name becomes
        /// "stage_info_click". ":backpressure" does not contain ":pressure", because "back" comes
        /// between the colon and "pressure", so the first test does not catch back-pressure names.
        /// </summary>
        private void Stage_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                if (name.IndexOf(":pressure") >= 0)
                {
                    onElementClicked("stage_pressure_click", name);
                }
                else if (name.IndexOf(":backpressure") >= 0)
                {
                    onElementClicked("stage_backpressure_click", name);
                }
                else if(name== "ucPressure")
                {
                    onElementClicked("stage_pressure_click", name);
                }
                else if(name=="ucBackPressure")
                {
                    onElementClicked("stage_backpressure_click", name);
                }
                else
                {
                    onElementClicked("stage_info_click", name);
                }
            }
        }

        /// <summary>
        /// Click on the pass-1 simple split line or its label. The name is always "simpleSplit_1",
        /// whichever element was hit.
        /// </summary>
        private void SimpleSplitLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_simple", "simpleSplit_1");
            }
        }

        /// <summary>
        /// Click on the pass-1 partial split line or its label, reported under the fixed name
        /// "partialSplit_1".
        /// </summary>
        private void PartialSplitLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_partial", "partialSplit_1");
            }
        }

        /// <summary>
        /// Click on the pass-1 concentrate recirculation line or label, reported as
        /// "ConcentrationRecirculation_1".
        /// </summary>
        private void ConcentrateRecirculationLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_concentrate", "ConcentrationRecirculation_1");
            }
        }

        /// <summary>
        /// Click on the pass-1 permeate recirculation line or label, reported as
        /// "tankRecirculation_1".
        /// </summary>
        private void PermeateRecirculationLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_permeate", "tankRecirculation_1");
            }
        }
        /// <summary>
        /// The sender is the ucErd created in createPass1, so the name reported is "isobaric_1".
        /// </summary>
        private void Isobaric_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                string name = ((ucErd)sender).Name;
                onElementClicked("IsobaricClick", name);
            }
        }

        /// <summary>
        /// The sender is the turbo charger from createPass1, so the name is "TurboCharger_1".
        /// </summary>
        private void TurboCharger_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                string name = ((ucTurboCharger)sender).Name;
                onElementClicked("TurboChargerClick", name);
            }
        }

        private void AddPass_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                string name = ((Button)sender).Name;
                onElementClicked("addPass_mouseLeftButtonDown", name);
            }
        }



        /// <summary>
        /// Shared by both tanks. The sender's Name, "tank_1" or "tank_2", tells the handler which
        /// pass was clicked.
        /// </summary>
        private void Tank_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                string name = ((ucTank)sender).Name;
                onElementClicked("Tank_MouseLeftButtonDown", name);
            }
        }

        /// <summary>
        /// Draws pass 2 about 777 px right of pass 1: the stages at x=1124, the injection, the pump
        /// (only when not Direct), the tank, the split and bypass markers, the recirculation
        /// markers, and the split and recirculation lines. Stage stacking uses the same rule as
        /// pass 1 and leaves the top of the last stage in _secondConcentrateY.
        /// </summary>
        private void createPass2()
        {
            double pss2_StageH = 0;
            //stage 추가
            double curTop = 0;
            double nextTop = 0;

            // Without this clear, the arrow loop below would also draw arrows for the pass-1
            // stages again.
            _stageListForArrow.Clear();
            //stage 추가
            for (int i = 0; i < _Project.passList[1].StageList.Count; ++i)
            {

                ucStage stage = new ucStage();
                // Stages are named "pass1_stage{i}" and bound to pass index 1 through setProject.
                stage.Name = "pass1_stage" + i.ToString();
                stage.Width = 258;
                stage.setCanvas(this);
                try
                {
                    stage.setLanguageNode(_node);
                }
                catch { }
                stage.setProject(ref _Project, 1, i);
                cv1.Children.Add(stage);
                Canvas.SetLeft(stage, 1124);
                stage.onElementClicked += Stage_onElementClicked;
                stage.onAddNEwElementClicked += Stage_onAddNEwElementClicked;
                // Same stacking rule as createPass1: 96 for the first stage, then previous top +
                // previous height + 86. _secondConcentrateY tracks the top of the last stage.
                if (i == 0)
                {
                    Canvas.SetTop(stage, _stageStartY);
                    nextTop = _stageStartY;
                    curTop = _stageStartY;
                    _secondConcentrateY = curTop;
                }
                else
                {
                    curTop = nextTop + pss2_StageH + _termBetweenStages;
                    _secondConcentrateY = curTop;
                    Canvas.SetTop(stage, curTop);
                    nextTop = curTop;
                }
                pss2_StageH = stage.Height;

                _stageList.Add(stage);
                _stageListForArrow.Add(stage);
            }

            // Arrow loop identical to pass 1: every stage after the first gets an upward arrow at
            // stage left + 355, i.e. 1479.
            int stageIndex = 0;
            foreach (ucStage stage in _stageListForArrow)
            {
                if (stageIndex == 0)
                {
                    stageIndex++;
                    continue;
                }
                ucArrowBlueTop arrow = new ucArrowBlueTop();
                arrow.Width = 7;
                arrow.Height = 27;
                double left = Canvas.GetLeft(stage) + 355;
                double top = Canvas.GetTop(stage);
                cv1.Children.Add(arrow);
                Canvas.SetLeft(arrow, left);
                Canvas.SetTop(arrow, top);
            }

            //reagent Injection
            ucReagent injection2 = new ucReagent();
            // Injection for pass 2 at x=994, hidden when pass 2 uses no chemical but still
            // registered for blinking.
            injection2.Name = "injection_2";
            injection2.Width = 85;
            injection2.Height = 72;
            injection2.setProject(_Project);
            cv1.Children.Add(injection2);
            Canvas.SetLeft(injection2, 994);
            Canvas.SetTop(injection2, 65);
            _injectionList.Add(injection2);
            if (_Project.passList[1].Chemical.useChemical == false)
            {
                injection2.Visibility = System.Windows.Visibility.Hidden;
            }
            injection2.onElementClicked += Injection_onElementClicked;

            //pump2
            ucArrowBlueRight arrow7 = new ucArrowBlueRight();
            if (_Project.Direct == false)
            {
                ucPump pump2 = new ucPump();
                pump2.Name = "pump_2";
                pump2.Width = 118;
                pump2.Height = 111;
                pump2.setProject(ref _Project);
                cv1.Children.Add(pump2);
                Canvas.SetTop(pump2, 121);
                Canvas.SetLeft(pump2, 917);
                Panel.SetZIndex(pump2, 9999);

                //pss0_stage0 과 연결
                arrow7.Width = 27;
                arrow7.Height = 7;
                cv1.Children.Add(arrow7);
                Canvas.SetLeft(arrow7, 917 + 117);
                Canvas.SetTop(arrow7, 138);
            }

            {
                //tank
                ucTank tank2 = new ucTank();
                // Unlike tank_1, tank_2 is drawn regardless of the Direct flag. The blue arrow at
                // x=874 is centred on y=141.
                tank2.Name = "tank_2";
                tank2.Width = 90;
                tank2.Height = 112;
                tank2.MouseLeftButtonDown += Tank_MouseLeftButtonDown;
                cv1.Children.Add(tank2);
                tank2.setProject(ref _Project, 1);
                Canvas.SetTop(tank2, 121);
                Canvas.SetLeft(tank2, 1538);

                //tank과 연결
                ucArrowBlueRight arrow8 = new ucArrowBlueRight();
                arrow8.Width = 27;
                arrow8.Height = 7;
                cv1.Children.Add(arrow8);
                Canvas.SetLeft(arrow8, 874);
                Canvas.SetTop(arrow8, 141 - (arrow8.Height / 2));
            }


            //partial for Permeate
            if (_Project.passList[2].usePass == true)
            {
                // Non-bypass split markers for pass 2 exist only when pass 3 is in use. They reuse
                // the pass-1 click handlers, which pass on each marker's own name
                // ("partialSplit_2", "simpleSplit_2").
                ucPartialSplit partialSplit3 = new ucPartialSplit();
                partialSplit3.Name = "partialSplit_2";
                partialSplit3.Width = 20;
                partialSplit3.Height = 20;
                cv1.Children.Add(partialSplit3);
                Canvas.SetLeft(partialSplit3, 1094);
                Canvas.SetTop(partialSplit3, 96);
                partialSplit3.onElementClicked += PartialSplit_1_onElementClicked;
                partialSplit3.Visibility = System.Windows.Visibility.Hidden;
                _partialSplitList.Add(partialSplit3);

                ucSimpleSplit simpleSplit3 = new ucSimpleSplit();
                simpleSplit3.Name = "simpleSplit_2";
                simpleSplit3.Width = 20;
                simpleSplit3.Height = 20;
                // The simple marker receives the pass-2 split settings directly through setData.
                // The pass-1 markers do not get this call.
                simpleSplit3.setData(_Project.passList[1].PermeateSplitInfo);
                cv1.Children.Add(simpleSplit3);
                Canvas.SetTop(simpleSplit3, 100);
                Canvas.SetLeft(simpleSplit3, 1588);
                _simpleSplitList.Add(simpleSplit3);
                simpleSplit3.onElementClicked += SimpleSplit_1_onElementClicked;
                simpleSplit3.Visibility = System.Windows.Visibility.Hidden;
            }

            //partial for Pass2 Permeate
            ucPartialSplit partialSplitForBypass = new ucPartialSplit();
            partialSplitForBypass.Name = "partialSplit_2_bypass";
            partialSplitForBypass.Width = 20;
            partialSplitForBypass.Height = 20;
            cv1.Children.Add(partialSplitForBypass);
            Canvas.SetLeft(partialSplitForBypass, 1094);
            Canvas.SetTop(partialSplitForBypass, 96);
            partialSplitForBypass.onElementClicked += PartialSplit_1_bypass_onElementClicked;
            partialSplitForBypass.Visibility = System.Windows.Visibility.Hidden;
            _partialSplitBypassList.Add(partialSplitForBypass);

            ucSimpleSplit simpleSplitForBypass = new ucSimpleSplit();
            simpleSplitForBypass.Name = "simpleSplit_2_bypass";
            simpleSplitForBypass.Width = 20;
            simpleSplitForBypass.Height = 20;
            simpleSplitForBypass.setData(_Project.passList[1].PermeateSplitInfo);
            cv1.Children.Add(simpleSplitForBypass);
            Canvas.SetTop(simpleSplitForBypass, 100);
            Canvas.SetLeft(simpleSplitForBypass, 1588);
            _simpleSplitBypassList.Add(simpleSplitForBypass);
            simpleSplitForBypass.onElementClicked += SimpleSplit_1_bypass_onElementClicked;
            simpleSplitForBypass.Visibility = System.Windows.Visibility.Hidden;




            //permeate recirculation
            ucRecirculationPermeate tankRecirculation2 = new ucRecirculationPermeate();
            // Permeate recirculation marker for pass 2, hidden when recirculation is off or the
            // permeate amount is zero.
            tankRecirculation2.Name = "tankRecirculation_2";
            tankRecirculation2.Width = 20;
            tankRecirculation2.Height = 20;
            cv1.Children.Add(tankRecirculation2);
            Canvas.SetLeft(tankRecirculation2, 1554);
            Canvas.SetTop(tankRecirculation2, 100);
            _recirculationPermeateList.Add(tankRecirculation2);
            tankRecirculation2.onElementClicked += TankRecirculation_1_onElementClicked;
            if (_Project.passList[1].RecirculationInfo.UseRecirculation == false)
            {
                tankRecirculation2.Visibility = System.Windows.Visibility.Hidden;
            }
            if (_Project.passList[1].RecirculationInfo.Permeate == 0)
            {
                tankRecirculation2.Visibility = System.Windows.Visibility.Hidden;
            }


            //concentration recirculation
            ucRecirculationConcentrate ConcentrationRecirculation2 = new ucRecirculationConcentrate();
            ConcentrationRecirculation2.Name = "ConcentrationRecirculation_2";
            ConcentrationRecirculation2.Width = 20;
            ConcentrationRecirculation2.Height = 20;
            cv1.Children.Add(ConcentrationRecirculation2);
            // Placed at x = 342 + 957 = 1299, 165 px below the top of the last pass-2 stage.
            Canvas.SetLeft(ConcentrationRecirculation2, 342 + 957);
            Canvas.SetTop(ConcentrationRecirculation2, nextTop + 165);
            _recirculationConcentrateList.Add(ConcentrationRecirculation2);
            ConcentrationRecirculation2.onElementClicked += ConcentrationRecirculation_1_onElementClicked;
            if (_Project.passList[1].RecirculationInfo.UseRecirculation == false)
            {
                ConcentrationRecirculation2.Visibility = System.Windows.Visibility.Hidden;
            }
            if (_Project.passList[1].RecirculationInfo.Concentrate == 0)
            {
                ConcentrationRecirculation2.Visibility = System.Windows.Visibility.Hidden;
            }

            //partial permeate split 2 permeate partial split
            if (_Project.passList[1].PermeateSplitInfo.UsePermeateSplit == true)
            {
                // Pass-2 partial split: the blue line goes from the stage's left (1124,132) to
                // x=1104 and up to y=46. Two white lines run 3 px either side of the vertical
                // segment. Without bypass, the blue line continues to x=2359 and down to y=126.
                // Only the left white line (pline17) and the label have the click handler, which
                // raises "split_partial" for "partialSplit_2".
                if (_Project.passList[1].PermeateSplitInfo.Partial > 0)
                {
                    Polyline pline15 = new Polyline();
                    pline15.Stroke = _blueBrush;
                    pline15.StrokeThickness = 3;
                    Polyline pline16 = new Polyline();
                    pline16.Stroke = _sideLineBrush;
                    pline16.StrokeThickness = 3;
                    Polyline pline17 = new Polyline();
                    pline17.Stroke = _sideLineBrush;
                    pline17.StrokeThickness = 3;


                    Label label3 = new Label();
                    label3.FontFamily = new FontFamily("Segoe UI");
                    label3.FontSize = 12;
                    if (_Project.passList[1].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                    {
                        label3.Content = (Math.Round(_Project.passList[1].PermeateSplitInfo.Partial, 2) + " %");
                    }
                    else
                    {
                        label3.Content = Math.Round(QPlusLib.Q_Conversion.flowChangeForPrint(_Project.passList[1].PermeateSplitInfo.Partial, _Project.nowUnit.Flow, false), 2) + " " + QPlusLib.Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                    }

                    cv1.Children.Add(label3);
                    // The label is anchored at the top of the vertical segment, at (1104, 46).
                    Canvas.SetLeft(label3, 1124 - 20);
                    Canvas.SetTop(label3, 96 - 50);
                    Panel.SetZIndex(label3, 9999);

                    pline15.Points.Add(new Point(1124, 96 + 36)); //R
                    pline15.Points.Add(new Point(1124 - 20, 96 + 36)); //L
                    pline15.Points.Add(new Point(1124 - 20, 96 - 50)); //Top

                    pline16.Points.Add(new Point(1124 - 20 + 3, 96 + 36 - 3));
                    pline16.Points.Add(new Point(1124 - 20 + 3, 96 - 50 + 3));

                    pline17.Points.Add(new Point(1124 - 20 - 3, 96 + 36 - 3));
                    pline17.Points.Add(new Point(1124 - 20 - 3, 96 - 50 + 3));

                    if (_Project.passList[1].PermeateSplitInfo.useBypass == false)
                    {
                        pline15.Points.Add(new Point(2359, 96 - 50));
                        pline15.Points.Add(new Point(2359, 126));
                    }

                    Panel.SetZIndex(pline15, -9999);
                    cv1.Children.Add(pline15);

                    Panel.SetZIndex(pline16, -9999);
                    cv1.Children.Add(pline16);

                    Panel.SetZIndex(pline17, -9999);
                    cv1.Children.Add(pline17);
                    pline17.MouseLeftButtonDown += PartialSplitSideLine2_MouseLeftButtonDown;
                    label3.MouseLeftButtonDown += PartialSplitSideLine2_MouseLeftButtonDown;

                    ucArrowBlueRight arrow9 = new ucArrowBlueRight();
                    arrow9.Width = 27;
                    arrow9.Height = 7;


                    // The arrow at x=1704 is only attached without bypass, matching the extended
                    // part of the line.
                    if (_Project.passList[1].PermeateSplitInfo.useBypass == false)
                    {
                        cv1.Children.Add(arrow9);
                    }
                    Canvas.SetLeft(arrow9, 1704);
                    Canvas.SetTop(arrow9, 96 - 50 - (arrow9.Height / 2));
                }


                //simple permeate split 2
                if (_Project.passList[1].PermeateSplitInfo.Simple > 0)
                {
                    // Pass-2 simple split line: from (1587,126) up to y=56. Without bypass, it
                    // continues to x=2359 and down to y=126. The line and its label report
                    // "simpleSplit_2".
                    Polyline pline19 = new Polyline();
                    pline19.Stroke = _blueBrush;
                    pline19.StrokeThickness = 3;
                    pline19.MouseLeftButtonDown += SimpleSplitLine_MouseLeftButtonDown2;

                    pline19.Points.Add(new Point(1087 + 500, 126));
                    pline19.Points.Add(new Point(1087 + 500, 56));
                    if (_Project.passList[1].PermeateSplitInfo.useBypass == false)
                    {
                        pline19.Points.Add(new Point(2359, 56)); //R
                        pline19.Points.Add(new Point(2359, 126));
                    }

                    Panel.SetZIndex(pline19, -9999);
                    cv1.Children.Add(pline19);

                    ucArrowBlueRight arrow10 = new ucArrowBlueRight();
                    arrow10.Width = 27;
                    arrow10.Height = 7;
                    if (_Project.passList[1].PermeateSplitInfo.useBypass == false)
                    {
                        cv1.Children.Add(arrow10);
                    }
                    Canvas.SetLeft(arrow10, 1704);
                    Canvas.SetTop(arrow10, 56 - (arrow10.Height / 2));

                    Label label5 = new Label();
                    label5.FontFamily = new FontFamily("Segoe UI");
                    label5.FontSize = 12;
                    if (_Project.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                    {
                        label5.Content = Math.Round(_Project.passList[1].PermeateSplitInfo.Simple, 2) + " %";
                    }
                    else
                    {
                        label5.Content = Math.Round(QPlusLib.Q_Conversion.flowChangeForPrint(_Project.passList[1].PermeateSplitInfo.Simple, _Project.nowUnit.Flow, false), 2) + " " + QPlusLib.Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                    }
                    label5.MouseLeftButtonDown += SimpleSplitLine_MouseLeftButtonDown2;
                    cv1.Children.Add(label5);
                    Canvas.SetLeft(label5, 1087 + 500);
                    Canvas.SetTop(label5, 56);
                    Panel.SetZIndex(label5, 9999);
                }


            }
            //recirculation permeate
            if (_Project.passList[1].RecirculationInfo.UseRecirculation == true)
            {
                // Pass-2 permeate recirculation line: from (1577,126) up to y=91, left to x=924,
                // and down to y=141, onto the pass-2 feed line.
                if (_Project.passList[1].RecirculationInfo.Permeate > 0)
                {
                    Polyline permeatePline2 = new Polyline();
                    permeatePline2.Stroke = _blueBrush;
                    permeatePline2.StrokeThickness = 3;

                    permeatePline2.Points.Add(new Point(1087 + 490, 126));
                    permeatePline2.Points.Add(new Point(1087 + 490, 91));
                    permeatePline2.Points.Add(new Point(37 + 887, 91));
                    permeatePline2.Points.Add(new Point(37 + 887, 141));

                    Panel.SetZIndex(permeatePline2, -9999);
                    cv1.Children.Add(permeatePline2);
                    permeatePline2.MouseLeftButtonDown += PermeateRecirculationLine_MouseLeftButtonDown2;

                    ucArrowBlueLeft arrow11 = new ucArrowBlueLeft();
                    arrow11.Width = 27;
                    arrow11.Height = 7;
                    cv1.Children.Add(arrow11);
                    Canvas.SetLeft(arrow11, 117 + 1315);
                    Canvas.SetTop(arrow11, 91 - (arrow11.Height / 2));

                    Label permeateRecirculationValueLabel2 = new Label();
                    if (_Project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                    {
                        permeateRecirculationValueLabel2.Content = Math.Round(_Project.passList[1].RecirculationInfo.Permeate, 2) + " %";
                    }
                    else
                    {
                        permeateRecirculationValueLabel2.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[1].RecirculationInfo.Permeate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                    }
                    permeateRecirculationValueLabel2.MouseLeftButtonDown += PermeateRecirculationLine_MouseLeftButtonDown2;
                    cv1.Children.Add(permeateRecirculationValueLabel2);
                    Canvas.SetLeft(permeateRecirculationValueLabel2, 1087 + 490);
                    Canvas.SetTop(permeateRecirculationValueLabel2, 91);
                }
                // Concentrate recirculation for pass 2. It is drawn as a yellow line plus two
                // white side lines, all three added after the switch at z-index -9999. Only the
                // yellow line and the label are clickable.
                if (_Project.passList[1].RecirculationInfo.Concentrate > 0)
                {
                    Polyline concentratePline4 = new Polyline();
                    concentratePline4.Stroke = _yellowBrush;
                    concentratePline4.StrokeThickness = 3;

                    Polyline concentratePline5 = new Polyline();
                    concentratePline5.Stroke = _sideLineBrush;
                    concentratePline5.StrokeThickness = 3;

                    Polyline concentratePline6 = new Polyline();
                    concentratePline6.Stroke = _sideLineBrush;
                    concentratePline6.StrokeThickness = 3;

                    // biggerY is the lower of the two last-stage tops, so the return line passes
                    // below the deeper pass. Example: _firstConcentrateY 96 and
                    // _secondConcentrateY 382 give 382. The Direct route then runs at y = 382 +
                    // 200 = 582.
                    double biggerY = 0;
                    if (_firstConcentrateY > _secondConcentrateY)
                    {
                        biggerY = _firstConcentrateY;
                    }
                    else
                    {
                        biggerY = _secondConcentrateY;
                    }


                    Label concentrateRecirculationValueLabel2 = new Label();
                    concentrateRecirculationValueLabel2.FontFamily = new FontFamily("Segoe UI");
                    concentrateRecirculationValueLabel2.FontSize = 12;
                    // targetPassNumber 1 routes the concentrate back to pass 1's feed. 2 routes it
                    // into pass 2's own feed. Any other value adds no points and no label, but the
                    // three empty polylines are still added to the canvas.
                    switch (_Project.passList[1].RecirculationInfo.targetPassNumber)
                    {
                        case 1:
                            {
                                // addValue shifts the return x positions right by 50.
                                double addValue = 50;
                                concentratePline4.Points.Add(new Point(1324, nextTop + 184));
                                // With the Direct ERD type, the line drops from (1324, nextTop +
                                // 184) to biggerY + 200. It then runs left and climbs to y=142 at
                                // x=159 (before pump) or x = 199 + 50 = 249 (after pump).
                                if (_Project.ERD.type == ERDType.Direct)
                                {
                                    if (_Project.passList[1].RecirculationInfo.pumpBeforeAfter == beforeAfterPump.Before)
                                    {
                                        if (_Project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        {
                                            concentrateRecirculationValueLabel2.Content = Math.Round(_Project.passList[1].RecirculationInfo.Concentrate, 2) + " %";
                                        }
                                        else
                                        {
                                            concentrateRecirculationValueLabel2.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[1].RecirculationInfo.Concentrate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                                        }
                                        cv1.Children.Add(concentrateRecirculationValueLabel2);
                                        Canvas.SetLeft(concentrateRecirculationValueLabel2, 1324);
                                        Canvas.SetTop(concentrateRecirculationValueLabel2, biggerY + 200 - 20);

                                        concentratePline4.Points.Add(new Point(1324, biggerY + 200));
                                        concentratePline4.Points.Add(new Point(159, biggerY + 200));
                                        concentratePline4.Points.Add(new Point(159, 142));

                                        concentratePline5.Points.Add(new Point(1321, biggerY + 200 - 3));
                                        concentratePline5.Points.Add(new Point(162, biggerY + 200 - 3));
                                        concentratePline5.Points.Add(new Point(162, 142));

                                        concentratePline6.Points.Add(new Point(1321, biggerY + 200 + 3));
                                        concentratePline6.Points.Add(new Point(156 + addValue, biggerY + 200 + 3));
                                        concentratePline6.Points.Add(new Point(156 + addValue, 142));
                                    }
                                    else
                                    {
                                        if (_Project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        {
                                            concentrateRecirculationValueLabel2.Content = Math.Round(_Project.passList[1].RecirculationInfo.Concentrate, 2) + " %";
                                        }
                                        else
                                        {
                                            concentrateRecirculationValueLabel2.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[1].RecirculationInfo.Concentrate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                                        }
                                        cv1.Children.Add(concentrateRecirculationValueLabel2);
                                        Canvas.SetLeft(concentrateRecirculationValueLabel2, 1324);
                                        Canvas.SetTop(concentrateRecirculationValueLabel2, biggerY + 200 - 20);

                                        concentratePline4.Points.Add(new Point(1324, biggerY + 200));
                                        concentratePline4.Points.Add(new Point(199 + addValue, biggerY + 200));
                                        concentratePline4.Points.Add(new Point(199 + addValue, 142));

                                        concentratePline5.Points.Add(new Point(1321, biggerY + 200 - 3));
                                        concentratePline5.Points.Add(new Point(202 + addValue, biggerY + 200 - 3));
                                        concentratePline5.Points.Add(new Point(202 + addValue, 142));

                                        concentratePline6.Points.Add(new Point(1321, biggerY + 200 + 3));
                                        concentratePline6.Points.Add(new Point(196 + addValue, biggerY + 200 + 3));
                                        concentratePline6.Points.Add(new Point(196 + addValue, 142));
                                    }

                                    // The single arrow sits on the horizontal run at x=717 for
                                    // both the before and after variants.
                                    ucArrowYellowLeft arrow12 = new ucArrowYellowLeft();
                                    arrow12.Width = 27;
                                    arrow12.Height = 7;
                                    cv1.Children.Add(arrow12);
                                    Canvas.SetLeft(arrow12, 717);
                                    Canvas.SetTop(arrow12, biggerY + 200 - 3);
                                }
                                else
                                {
                                    // With other ERD types, the return runs 70 px lower, at
                                    // biggerY + 270. Its x is 44 + 50 + minus: 39 with minus =
                                    // -55, or 94 for the Pump type, where minus is 0.
                                    if (_Project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                    {
                                        concentrateRecirculationValueLabel2.Content = Math.Round(_Project.passList[1].RecirculationInfo.Concentrate, 2) + " %";
                                    }
                                    else
                                    {
                                        concentrateRecirculationValueLabel2.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[1].RecirculationInfo.Concentrate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                                    }
                                    cv1.Children.Add(concentrateRecirculationValueLabel2);
                                    Canvas.SetLeft(concentrateRecirculationValueLabel2, 1324);
                                    Canvas.SetTop(concentrateRecirculationValueLabel2, biggerY + 270 - 20);

                                    double minus = -55;
                                    if (_Project.ERD.type == ERDType.Pump)
                                    {
                                        minus = 0;
                                    }
                                    concentratePline4.Points.Add(new Point(1324, biggerY + 270));
                                    concentratePline4.Points.Add(new Point(44 + addValue + minus, biggerY + 270));
                                    concentratePline4.Points.Add(new Point(44 + addValue + minus, 142));

                                    concentratePline5.Points.Add(new Point(1321, biggerY + 270 - 3));
                                    concentratePline5.Points.Add(new Point(47 + addValue + minus, biggerY + 270 - 3));
                                    concentratePline5.Points.Add(new Point(47 + addValue + minus, 142));

                                    concentratePline6.Points.Add(new Point(1321, biggerY + 270 + 3));
                                    concentratePline6.Points.Add(new Point(41 + addValue + minus, biggerY + 270 + 3));
                                    concentratePline6.Points.Add(new Point(41 + addValue + minus, 142));
                                    ucArrowYellowLeft arrow13 = new ucArrowYellowLeft();
                                    arrow13.Width = 27;
                                    arrow13.Height = 7;
                                    cv1.Children.Add(arrow13);
                                    Canvas.SetLeft(arrow13, 717);
                                    Canvas.SetTop(arrow13, biggerY + 270 - 3.5);
                                }
                            }
                            break;
                        case 2:
                            // Recirculation within pass 2: the line runs from x=1325 at nextTop +
                            // 184. It climbs to y=143 at x=934 when set before the pump, or x=1024
                            // when set after. Its arrow sits at x=1137.
                            if (_Project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                concentrateRecirculationValueLabel2.Content = Math.Round(_Project.passList[1].RecirculationInfo.Concentrate, 2) + " %";
                            }
                            else
                            {
                                concentrateRecirculationValueLabel2.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.passList[1].RecirculationInfo.Concentrate, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);
                            }
                            cv1.Children.Add(concentrateRecirculationValueLabel2);
                            Canvas.SetLeft(concentrateRecirculationValueLabel2, 1325);
                            // The label's top is taken from biggerY, while the line in this case
                            // uses nextTop. The two match when pass 2 is the deeper pass.
                            Canvas.SetTop(concentrateRecirculationValueLabel2, biggerY + 184 - 20);
                            concentratePline4.Points.Add(new Point(1325, nextTop + 184));
                            concentratePline5.Points.Add(new Point(1322, nextTop + 184 - 3));
                            concentratePline6.Points.Add(new Point(1322, nextTop + 184 + 3));
                            if (_Project.passList[1].RecirculationInfo.pumpBeforeAfter == beforeAfterPump.Before)
                            {
                                concentratePline4.Points.Add(new Point(934, nextTop + 184));
                                concentratePline4.Points.Add(new Point(934, 143));

                                concentratePline5.Points.Add(new Point(937, nextTop + 184 - 3));
                                concentratePline5.Points.Add(new Point(937, 143));

                                concentratePline6.Points.Add(new Point(931, nextTop + 184 + 3));
                                concentratePline6.Points.Add(new Point(931, 143));
                            }
                            else
                            {
                                concentratePline4.Points.Add(new Point(1024, nextTop + 184));
                                concentratePline4.Points.Add(new Point(1024, 143));

                                concentratePline5.Points.Add(new Point(1027, nextTop + 184 - 3));
                                concentratePline5.Points.Add(new Point(1027, 143));

                                concentratePline6.Points.Add(new Point(1021, nextTop + 184 + 3));
                                concentratePline6.Points.Add(new Point(1021, 143));
                            }

                            ucArrowYellowLeft arrow14 = new ucArrowYellowLeft();
                            arrow14.Width = 27;
                            arrow14.Height = 7;
                            cv1.Children.Add(arrow14);
                            Canvas.SetLeft(arrow14, 1137);
                            Canvas.SetTop(arrow14, nextTop + 184 - 3);
                            break;
                    }
                    Panel.SetZIndex(concentratePline4, -9999);
                    cv1.Children.Add(concentratePline4);

                    Panel.SetZIndex(concentratePline5, -9999);
                    cv1.Children.Add(concentratePline5);

                    Panel.SetZIndex(concentratePline6, -9999);
                    cv1.Children.Add(concentratePline6);

                    concentratePline4.MouseLeftButtonDown += ConcentrateRecirculationLine2_MouseLeftButtonDown;
                    concentrateRecirculationValueLabel2.MouseLeftButtonDown += ConcentrateRecirculationLine2_MouseLeftButtonDown;
                }
            }
        }
        /// <summary>
        /// Stores the hosting panel's size for showLoading. It has no effect on the diagram itself.
        /// </summary>
        public void SetPanelWidthHeight(int width, int height)
        {
            _panelHeight = height;
            _panelWidth = width;
        }
        /// <summary>
        /// Click on the pass-2 simple split line or its label, reported under the fixed name
        /// "simpleSplit_2".
        /// </summary>
        private void SimpleSplitLine_MouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_simple", "simpleSplit_2");
            }
        }

        /// <summary>
        /// Shows the loading overlay from any thread. Invoke runs the work on the UI thread and
        /// waits for it. The overlay is added to cv1 at z-index 99999, above everything drawn, and
        /// sized to the stored panel size + 100 in each direction. UpdateLayout forces the layout
        /// to happen now instead of later. hideLoading removes it again.
        /// </summary>
        public void showLoading()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                cv1.Children.Add(loadingPanel);
                Canvas.SetLeft(loadingPanel, 0);
                Canvas.SetTop(loadingPanel, 0);
                Panel.SetZIndex(loadingPanel, 99999);
                loadingPanel.Width = _panelWidth + 100;
                loadingPanel.Height = _panelHeight + 100;
                loadingPanel.Visibility = System.Windows.Visibility.Visible;
                this.InvalidateVisual();
                this.UpdateLayout();
            }));
        }

        /// <summary>
        /// Removes the overlay from cv1 on the UI thread and hides it, so a later showLoading can
        /// add it again.
        /// </summary>
        public void hideLoading()
        {
            this.Dispatcher.Invoke(new Action(() => {
                cv1.Children.Remove(loadingPanel);
                loadingPanel.Visibility = System.Windows.Visibility.Hidden;
                this.InvalidateVisual();
            }));
        }


        public void updateMe(ref Project project)
        {
        }

        /// <summary>
        /// Exports the diagram as a PNG. Badges are switched on and the layout is updated on the UI
        /// thread first, so the render includes them. cv1 is rendered at its current laid-out size,
        /// the file is written, and hideNumberIcon restores editing view.
        /// </summary>
        public void saveImageAs(string imgPath)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                showNumberIcon();
                this.UpdateLayout();
            }));

            // At 96 DPI one image pixel equals one device-independent unit, so the image measures
            // cv1.ActualWidth × ActualHeight with the fractions truncated by the casts. Example: a
            // 1755.6 × 900 canvas gives 1755 × 900 pixels.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)this.cv1.ActualWidth, (int)this.cv1.ActualHeight, 96, 96, PixelFormats.Default);
            rtb.Render(cv1);

            // FileMode.Create replaces an existing file at imgPath. FileShare.None blocks other
            // opens until the using block closes the stream.
            using (Stream stream = new FileStream(imgPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                BitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                encoder.Save(stream);
            }
            hideNumberIcon();
        }


        /// <summary>
        /// Click on the pass-2 concentrate recirculation line or label, reported as
        /// "ConcentrationRecirculation_2".
        /// </summary>
        private void ConcentrateRecirculationLine2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_concentrate", "ConcentrationRecirculation_2");
            }
        }
        /// <summary>
        /// Click on the pass-2 permeate recirculation line or label, reported as
        /// "tankRecirculation_2".
        /// </summary>
        private void PermeateRecirculationLine_MouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_permeate", "tankRecirculation_2");
            }
        }
        private void SimpleSplit_2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_simple", "simpleSplit_2");
            }



        }

        /// <summary>
        /// Click on the pass-2 partial split side line or label, reported as "partialSplit_2".
        /// </summary>
        private void PartialSplitSideLine2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_partial", "partialSplit_2");
            }
        }

        /// <summary>
        /// Handler attached to the add-pass button in createPass1. It reports the button's Name
        /// ("addPass_1") under "addPass_mouseLeftButtonDown".
        /// </summary>
        private void AddPass_Click(object sender, RoutedEventArgs e)
        {
            if (onElementClicked != null)
            {
                string name = ((Button)sender).Name;
                onElementClicked("addPass_mouseLeftButtonDown", name);
            }
        }

        private void ConcentrateRecirculationLine_MouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_concentrate", "ConcentrationRecirculation_3");
            }
        }
        private void PermeateRecirculationLine_MouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_permeate", "tankRecirculation_3");
            }
        }
        /// <summary>
        /// Draws the raw water blending bypass when the blending flow is positive. A blue line runs
        /// from (17,17) along the top to x=805 and down to y=150, with an arrow at x=500. The label
        /// always shows the flow converted to the current unit, because this value has no percent
        /// form. The line and the label raise "rawWaterBlending".
        /// </summary>
        private void drawRawWaterBlending()
        {
            if (_Project.RawWaterBlending > 0)
            {
                Polyline permeatePline1 = new Polyline();
                permeatePline1.StrokeThickness = 3;
                permeatePline1.Stroke = _blueBrush;

                permeatePline1.Points.Add(new Point(17, 17));
                permeatePline1.Points.Add(new Point(805, 17));
                permeatePline1.Points.Add(new Point(805, 150));
                permeatePline1.MouseLeftButtonDown += Pl_MouseLeftButtonDown;

                Panel.SetZIndex(permeatePline1, -9999);
                cv1.Children.Add(permeatePline1);

                ucArrowBlueRight arrow1 = new ucArrowBlueRight();
                arrow1.Width = 27;
                arrow1.Height = 7;
                cv1.Children.Add(arrow1);
                Canvas.SetLeft(arrow1, 500);
                Canvas.SetTop(arrow1, 13.5);

                Label permeateRecirculationValueLabel = new Label();
                permeateRecirculationValueLabel.Content = Math.Round(Q_Conversion.flowChangeForPrint(_Project.RawWaterBlending, _Project.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_Project.nowUnit.Flow);

                cv1.Children.Add(permeateRecirculationValueLabel);
                Canvas.SetLeft(permeateRecirculationValueLabel, 805);
                Canvas.SetTop(permeateRecirculationValueLabel, 10);

                permeateRecirculationValueLabel.MouseLeftButtonDown += Pl_MouseLeftButtonDown;

            }
        }

        /// <summary>
        /// Raises "rawWaterBlending" with an empty name for the blending line or its label.
        /// </summary>
        private void Pl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            onElementClicked("rawWaterBlending", String.Empty);
        }

        /// <summary>
        /// Signature of the main click event. elementType is one of the strings raised in this
        /// class, for example "injection", "split_simple", "recirculation_permeate",
        /// "stage_info_click" or "rawWaterBlending". It can also be empty for a background click,
        /// or null from clearControls. name identifies the element.
        /// </summary>
        public delegate void clickedHandler(string elementType, string name);
        public event clickedHandler onElementClicked;
        /// <summary>
        /// Shared by both injections. It forwards the injection's own name ("injection_1" or
        /// "injection_2") under "injection".
        /// </summary>
        private void Injection_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("injection", name);
            }
        }

        /// <summary>
        /// Shared by the non-bypass simple split markers of both passes. The marker's own name
        /// tells which one was clicked.
        /// </summary>
        private void SimpleSplit_1_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_simple", name);
            }
        }

        /// <summary>
        /// Shared by the non-bypass partial split markers of both passes, reported as
        /// "split_partial".
        /// </summary>
        private void PartialSplit_1_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("split_partial", name);
            }
        }

        /// <summary>
        /// Shared by both concentrate recirculation markers, reported as
        /// "recirculation_concentrate" with the marker's name.
        /// </summary>
        private void ConcentrationRecirculation_1_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_concentrate", name);
            }
        }

        /// <summary>
        /// Shared by both permeate recirculation markers, reported as "recirculation_permeate".
        /// </summary>
        private void TankRecirculation_1_onElementClicked(string name)
        {
            if (onElementClicked != null)
            {
                onElementClicked("recirculation_permeate", name);
            }
        }

        /// <summary>
        /// Appends a line of text to listbox1. createPass1 uses it to record each stage added.
        /// </summary>
        private void addLog(string s)
        {
            listbox1.Items.Add(s);
        }

        /// <summary>
        /// Flags the project as changed and raises onElementClicked with a null type and the name
        /// "just update", so subscribers can refresh without a specific element. It reads _Project
        /// directly, so it needs updateProjectInfo to have run first.
        /// </summary>
        public void clearControls()
        {
            _Project.dataChanged = true;
            if (onElementClicked != null)
            {
                onElementClicked(null, "just update");
            }
        }

        /// <summary>
        /// Sizes cv1. The width is the larger of the control's ActualWidth and _canvasMinWidth. The
        /// height steps with the deepest pass: 900 for 2 stages, then +200 per extra stage up to
        /// 2100 for 8. Each later check overwrites the earlier one, so the largest count wins.
        /// Example: passes with 1, 3 and 0 stages give 1100. Finally, the height is raised to the
        /// control's height when cv1's last laid-out height is smaller.
        /// </summary>
        private void resizeCanvas()
        {
            //1. ScrollPanel 가로 세로 와 최소 캔버스  크기를 비교해서 둘 중 큰값으로 캔버스 크기 정한다.
            if (_canvasMinWidth < this.ActualWidth)
            {
                cv1.Width = this.ActualWidth;
            }
            else
            {
                cv1.Width = _canvasMinWidth;
            }

            // This compares cv1.ActualHeight, the height from the last layout pass, not the Height
            // value assigned in this method.
            if (cv1.ActualHeight < this.ActualHeight)
            {
                cv1.Height = this.ActualHeight;
            }
            // Before the first updateProjectInfo, _Project is null, and only the width and the
            // ActualHeight adjustments apply.
            if (_Project != null)
            {
                if (_Project.passList[0].StageList.Count >= 2 || _Project.passList[1].StageList.Count >= 2 || _Project.passList[2].StageList.Count >= 2)
                {
                    cv1.Height = 900;
                }
                if (_Project.passList[0].StageList.Count >= 3 || _Project.passList[1].StageList.Count >= 3 || _Project.passList[2].StageList.Count >= 3)
                {
                    cv1.Height = 1100;
                }
                if (_Project.passList[0].StageList.Count >= 4 || _Project.passList[1].StageList.Count >= 4 || _Project.passList[2].StageList.Count >= 4)
                {
                    cv1.Height = 1300;
                }
                if (_Project.passList[0].StageList.Count >= 5 || _Project.passList[1].StageList.Count >= 5 || _Project.passList[2].StageList.Count >= 5)
                {
                    cv1.Height = 1500;
                }
                if (_Project.passList[0].StageList.Count >= 6 || _Project.passList[1].StageList.Count >= 6 || _Project.passList[2].StageList.Count >= 6)
                {
                    cv1.Height = 1700;
                }
                if (_Project.passList[0].StageList.Count >= 7 || _Project.passList[1].StageList.Count >= 7 || _Project.passList[2].StageList.Count >= 7)
                {
                    cv1.Height = 1900;
                }
                if (_Project.passList[0].StageList.Count >= 8 || _Project.passList[1].StageList.Count >= 8 || _Project.passList[2].StageList.Count >= 8)
                {
                    cv1.Height = 2100;
                }
            }

            if (cv1.ActualHeight < this.ActualHeight)
            {
                cv1.Height = this.ActualHeight;
            }
        }

        /// <summary>
        /// Re-runs resizeCanvas whenever the control's size changes, so the canvas keeps filling
        /// the view while never shrinking below its minimum width.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            resizeCanvas();
        }

        /// <summary>
        /// Raised once for each dropped file whose extension is ".qplus", with that file's full
        /// path.
        /// </summary>
        public event fileDraggedEventHandler fileDragged;
        public delegate void fileDraggedEventHandler(String filePath);
        /// <summary>
        /// Reacts only to file drops. FileInfo.Extension includes the dot, and the string
        /// comparison is case-sensitive, so "plan.qplus" is passed on while "PLAN.QPLUS" and other
        /// extensions are skipped. Several matching files raise several events, in the order given
        /// by the drop data.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string filePath in files)
                {
                    FileInfo fi = new FileInfo(filePath);
                    if (fi.Extension == ".qplus")
                    {
                        if (fileDragged != null)
                        {
                            fileDragged(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escape stops every blink. Being a Preview handler, it sees the key while the event
        /// tunnels down, before child controls handle it.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                stopAllBlinks();
            }
        }

        /// <summary>
        /// Calls each stop method, so every marker, injection and stage pressure part stops
        /// blinking, whatever was started.
        /// </summary>
        public void stopAllBlinks()
        {
            stopBlinkBackPressure();
            stopBlinkBoostPressure();
            stopBlinkBypass();
            stopBlinkInjection();
            stopBlinkRecirculation();
            stopBlinkSplit();
        }

        /// <summary>
        /// A click on the control that reaches this handler raises onElementClicked with empty type
        /// and name, for example to clear a selection. The line is also written to the console.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Console.WriteLine("UserControl_MouseLeftButtonDown");
            onElementClicked?.Invoke(string.Empty, string.Empty);
        }

        /// <summary>
        /// Shrinks the canvas for high-DPI screens. M11 of TransformToDevice is the horizontal
        /// scale factor of the display. Exact values 1.25, 1.5 and 1.75 set cvScale to 0.8, 0.65
        /// and 0.55. Any other factor, such as 1.0 or 2.0, leaves the scale unchanged.
        /// PresentationSource.FromVisual returns null when the control is not connected to a
        /// window. The resulting exception is shown in a message box instead of being thrown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                PresentationSource p = PresentationSource.FromVisual(this);
                double dpiScale = p.CompositionTarget.TransformToDevice.M11;

                if (dpiScale == 1.75)
                {
                    cvScale.ScaleX = 0.55;
                    cvScale.ScaleY = 0.55;
                }

                if (dpiScale == 1.5)
                {
                    cvScale.ScaleX = 0.65;
                    cvScale.ScaleY = 0.65;
                }

                if (dpiScale == 1.25)
                {
                    cvScale.ScaleX = 0.8;
                    cvScale.ScaleY = 0.8;
                }
            } catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// True when the OS reports version 6.1, the version number Windows 7 uses.
        /// </summary>
        private bool IsWindows7
        {
            get { return (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1); }
        }
    }
}
