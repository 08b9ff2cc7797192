/*
 * Builds the state and button bar behind a message popup, storing its header, content and
 * notification settings in a MessagePopupWindowModel. The constructor loads a private style
 * dictionary first. It then chooses a set of buttons from the MESSAGE_POPUP_TYPES value, and each
 * button's command calls only the model's Ok or Cancel. A repeating timer can append dots to the
 * content on every tick.
 */
using System.Timers;
using System.Windows;
using CustomMenuButton = MVVM.CustomControl.CustomMenuButton;
using CustomMenuPanel = MVVM.CustomControl.CustomMenuPanel;
using DataTypes.Enums;
using Helpers;
using LangDictionary.Properties;
using MVVM.Models;
using System;

namespace MVVM.ViewModels {
    public class MessagePopupWindowViewModel {

        /// <summary>
        /// Single store for everything the popup shows. Header, Content, SendNotification and
        /// NotificationsVisibility keep no state of their own; they read and write this model.
        /// </summary>
        public MessagePopupWindowModel _model;
        /// <summary>
        /// Per-instance dictionary loaded from Styles.xaml. Every Init*Button method looks up its
        /// icon here, so it must be filled before any of them runs.
        /// </summary>
        private ResourceDictionary _styles;
        private Timer m_timer;

        public CustomMenuPanel WindowButtons { get; set; }

        public MessagePopupWindowViewModel(string header, string content, MESSAGE_POPUP_TYPES type) {
            // Must come first: the switch below builds buttons that index _styles, which would
            // still be null otherwise.
            InitStyleResourcesDictionary();
            _model = new MessagePopupWindowModel();

            // Hidden is the default for every type. Only SendNoticifations changes it, so this
            // assignment must stay before the switch. It also needs _model to exist, because the
            // setter writes into it.
            NotificationsVisibility = VISIBILITY_TYPES.Hidden; 
            // A type with no matching case leaves WindowButtons unassigned (null), so the view
            // gets no button panel.
            switch(type) {
                case MESSAGE_POPUP_TYPES.Ok:
                    InitOkButton();
                    break;
                case MESSAGE_POPUP_TYPES.OK_Cancel:
                    InitOkCancellButton();
                    break;
                case MESSAGE_POPUP_TYPES.Yes_No:
                    InitYesNoButton();
                    break;
                case MESSAGE_POPUP_TYPES.Download_Cancel:
                    InitDownloadCancelButton();
                    break;
                // Uses the same Ok/Cancel pair as OK_Cancel. The only difference is that the
                // notification option becomes visible.
                case MESSAGE_POPUP_TYPES.SendNoticifations :
                    InitOkCancellButton();
                    NotificationsVisibility = VISIBILITY_TYPES.Visible; 
                    break;
                case MESSAGE_POPUP_TYPES.StopTest:
                    InitStopTestButton();
                    break;
                case MESSAGE_POPUP_TYPES.StopSearching:
                    InitStopSearchingTestButton();
                    break;
            }

            Header = header;
            Content = content;
        }

        public bool SendNotification {
            get {
                return _model.SendNotification;
            }
            set {
                _model.SendNotification = value;
            }
        }

        public string Header {
            get {
                return _model.Header;
            }
            set {
                _model.Header = value;
            }
        }

        public string Content {
            get {
                return _model.Content;
            }
            set {
                _model.Content = value;
            }
        }

        public VISIBILITY_TYPES NotificationsVisibility {
            get {
                return _model.NotificationsVisibility;
            }
            set {
                _model.NotificationsVisibility = value;
            }
        }

        /// <summary>
        /// The Download button resolves the popup through _model.Ok, the same as an Ok button.
        /// Buttons are added confirm-first, then cancel.
        /// </summary>
        private void InitDownloadCancelButton() {
            WindowButtons = new CustomMenuPanel();

            CustomMenuButton okButton = new CustomMenuButton {
                Content = Resource.Download,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Ok();
                }),
                GeometryIcon = _styles["Update"] as System.Windows.Media.Geometry
            };

            CustomMenuButton cancelButton = new CustomMenuButton {
                Content = Resource.Cancel,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Cancel();
                }),
                GeometryIcon = _styles["CloseCancell"] as System.Windows.Media.Geometry
            };


            WindowButtons.ButtonList.Add(okButton);
            WindowButtons.ButtonList.Add(cancelButton);
        }

        private void InitOkButton() {
            WindowButtons = new CustomMenuPanel();

            CustomMenuButton okButton = new CustomMenuButton {
                Content = Resource.Ok,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Ok();
                }),
                GeometryIcon = _styles["Submit"] as System.Windows.Media.Geometry
            };

            WindowButtons.ButtonList.Add(okButton);
        }

        /// <summary>
        /// Single-button variant. "Stop test" is reported to the model as Ok, because there is no
        /// separate stop path.
        /// </summary>
        private void InitStopTestButton() {
            WindowButtons = new CustomMenuPanel();

            CustomMenuButton okButton = new CustomMenuButton {
                Content = Resource.stopTest,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Ok();
                }),
                GeometryIcon = _styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            WindowButtons.ButtonList.Add(okButton);
        }

        /// <summary>
        /// Same as InitStopTestButton, but the label is a literal string instead of a Resource
        /// entry, so it does not follow the localized dictionary.
        /// </summary>
        private void InitStopSearchingTestButton() {
            WindowButtons = new CustomMenuPanel();

            CustomMenuButton okButton = new CustomMenuButton {
                Content = "Przerwij",
                CommandAction = new RelayCommand<object>(x => {
                    _model.Ok();
                }),
                GeometryIcon = _styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            WindowButtons.ButtonList.Add(okButton);
        }

        /// <summary>
        /// Yes maps to _model.Ok and No maps to _model.Cancel, so callers see the same two outcomes
        /// as Ok/Cancel.
        /// </summary>
        private void InitYesNoButton() {
            WindowButtons = new CustomMenuPanel();

            CustomMenuButton okButton = new CustomMenuButton {
                Content = Resource.Yes,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Ok();

                }),
                GeometryIcon = _styles["Submit"] as System.Windows.Media.Geometry
            };

            CustomMenuButton cancelButton = new CustomMenuButton {
                Content = Resource.Not,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Cancel();
                }),
                GeometryIcon = _styles["CloseCancell"] as System.Windows.Media.Geometry
            };


            WindowButtons.ButtonList.Add(okButton);
            WindowButtons.ButtonList.Add(cancelButton);
        }

        private void InitOkCancellButton() {
            WindowButtons = new CustomMenuPanel();

            CustomMenuButton okButton = new CustomMenuButton {
                Content = Resource.Ok,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Ok();
                }),
                GeometryIcon = _styles["Submit"] as System.Windows.Media.Geometry
            };

            CustomMenuButton cancelButton = new CustomMenuButton {
                Content = Resource.Cancel,
                CommandAction = new RelayCommand<object>(x => {
                    _model.Cancel();
                }),
                GeometryIcon = _styles["CloseCancell"] as System.Windows.Media.Geometry
            };


            WindowButtons.ButtonList.Add(okButton);
            WindowButtons.ButtonList.Add(cancelButton);
        }

        /// <summary>
        /// Setting Source loads the XAML at that moment. A missing or broken Styles.xaml therefore
        /// throws inside the constructor.
        /// </summary>
        private void InitStyleResourcesDictionary() {
            _styles = new ResourceDictionary();
            _styles.Source = new Uri("/MVVM;component/Styles/Styles.xaml", UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Ticks every 1000 ms and repeats because AutoReset is true. System.Timers.Timer raises
        /// Elapsed on a thread-pool thread unless a synchronizing object is set.
        /// </summary>
        private void setTimer() { 
            m_timer = new Timer(1000);
            m_timer.Elapsed += OnTimedEvent;
            m_timer.AutoReset = true;
            m_timer.Enabled = true;
        }

        /// <summary>
        /// Each tick appends three dots. For example, content "Loading" becomes "Loading........."
        /// after three ticks, because nothing trims it.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e) {
            _model.Content += "...";
        }

    }
}
