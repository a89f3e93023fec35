using System;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Controls.Templates;
using System.Linq;
using Avalonia.Media;
using Avalonia.Styling;
using Velrirex.Robot.Ui.Windows;

namespace Velrirex.Robot.Monitor.Views
{
    class DialogWindow : Window, IStyleable
    {
        public static readonly StyledProperty<object> TitleButtonsProperty = AvaloniaProperty.Register<DialogWindow, object>(nameof(TitleButtons));

        public static readonly StyledProperty<bool> ShowTitleCloseButtonProperty =
            AvaloniaProperty.Register<DialogWindow, bool>(nameof(ShowTitleCloseButton),true);

        public static readonly StyledProperty<bool> IsLoadingProperty = AvaloniaProperty.Register<DialogWindow, bool>(nameof(IsLoading));

        private readonly string _okButtonText;
        private readonly int? _okCancelButtonHeight;
        private readonly string _cancelButtonText;
        private Border _loadingMask;
        private Window _parent;

        private bool _mouseDownForWindowMoving;


        private PointerPoint _originalPoint;

        Type IStyleable.StyleKey => typeof(DialogWindow);

        private void Init(Window parentWindow=null)
        {
            _parent = parentWindow;
            if (parentWindow==null)
            {
                var emptyWindow = new EmptyWindow();
                emptyWindow.Show();
                _parent = emptyWindow;
            }

            this.SetStartupLocation(parentWindow);

            ExtendClientAreaChromeHints = Avalonia.Platform.ExtendClientAreaChromeHints.NoChrome;
            ExtendClientAreaTitleBarHeightHint = -1;
            ExtendClientAreaToDecorationsHint = false;
#if MACOS
                SystemDecorations = SystemDecorations.None;
#else
            SystemDecorations = SystemDecorations.BorderOnly;
#endif
        }

        public DialogWindow()
        {
            Init();

        }

        public DialogWindow(string title, string okButtonText=null,string cancelButtonText=null, int? okCancelButtonHeight=null, Window parentWindow=null)
        {
            Init(parentWindow);
            Title = title ?? "";
            _okButtonText = okButtonText;
            _cancelButtonText = cancelButtonText;
            _okCancelButtonHeight = okCancelButtonHeight;
        }
        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);

            var children = this.GetTemplateChildren();

            _loadingMask = children.FirstOrDefault(p => p.Name == "LoadingMask") as Border;

            if (children.FirstOrDefault(p => p.Name == "Header") is Border titleBar)
            {
                titleBar.PointerPressed += InputElement_OnPointerPressed;
                titleBar.PointerReleased += InputElement_OnPointerReleased;
                titleBar.PointerMoved += InputElement_OnPointerMoved;

            }
            if (children.FirstOrDefault(p => p.Name == "CloseButton") is Button closeButton)
            {
                closeButton.Click += (s, ea) => Close();
            }

            var hasButton = false;
   
            if (children.FirstOrDefault(p => p.Name == "OkButton") is Button okButton)
            {
                if (!string.IsNullOrWhiteSpace(_okButtonText))
                {
                    if (_okCancelButtonHeight.HasValue)
                    {
                        okButton.Height = _okCancelButtonHeight.Value;
                    }
                    okButton.Content = _okButtonText;
                    okButton.Click += (s, ea) =>
                    {
                        if (IsDialog)
                        {
                            Close(true);
                        }
                        else
                        {
                            Close();
                        }
                    };
                    hasButton = true;
                }
                else
                {
                    okButton.IsVisible = false;
                }
            }

            if (children.FirstOrDefault(p => p.Name == "TitleButtons") is ContentControl titleButtonsContainer)
            {
                titleButtonsContainer.Content = TitleButtons;
            }
          
            if (children.FirstOrDefault(p => p.Name == "CancelButton") is Ui.Controls.Button cancelButton)
            {
                if (_okCancelButtonHeight.HasValue)
                {
                    cancelButton.Height = _okCancelButtonHeight.Value;
                }
                if (!string.IsNullOrWhiteSpace(_cancelButtonText))
                {

                    cancelButton.Content = _cancelButtonText;
                    cancelButton.Click += (s, ea) =>
                    {
                        if (IsDialog)
                        {
                            Close(false);
                        }
                        else
                        {
                            Close();
                        }
                    };
                    hasButton = true;
                }
                else
                {
                    cancelButton.IsVisible = false;
                }
            }
            if (!hasButton)
            {
                if (children.FirstOrDefault(p => p.Name == "ButtonPanel") is StackPanel buttonPanel)
                {
                    buttonPanel.IsVisible = false;
                }
            }

            if (Background == null)
            {
                Background = Brushes.White;
            }
        }
        public object TitleButtons
        {
            get => GetValue(TitleButtonsProperty);
            set => SetValue(TitleButtonsProperty, value);
        }
        public bool ShowTitleCloseButton
        {
            get => GetValue(ShowTitleCloseButtonProperty);
            set => SetValue(ShowTitleCloseButtonProperty, value);
        }

        public bool IsLoading
        {
            get => GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

 
        public bool IsDialog { get; private set; }

        public Task<bool?> ShowDialog()
        {
            IsDialog = true;
            return ShowDialog<bool?>(_parent);
        }

        private void InputElement_OnPointerMoved(object sender, PointerEventArgs e)
        {
            if (!_mouseDownForWindowMoving)
                return;

            PointerPoint point = e.GetCurrentPoint(this);
            this.Position = new PixelPoint(this.Position.X+(int)( point.Position.X - _originalPoint.Position.X), this.Position.Y + (int)(point.Position.Y - _originalPoint.Position.Y));
        }

        private void InputElement_OnPointerPressed(object sender, PointerPressedEventArgs e)
        {
            if (WindowState == WindowState.Maximized || WindowState == WindowState.FullScreen)
                return;

            _mouseDownForWindowMoving = true;
            _originalPoint = e.GetCurrentPoint(this);
        }

        private void InputElement_OnPointerReleased(object sender, PointerReleasedEventArgs e)
        {
            _mouseDownForWindowMoving = false;
        }
    }
}
