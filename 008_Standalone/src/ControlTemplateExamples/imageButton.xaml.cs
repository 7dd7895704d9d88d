/*
 * Image-based button that swaps its displayed image and label colour according to enabled, pressed
 * and hover flags, and raises its own click event. Mouse handlers update the flags and then call
 * ChangeBtnState, the single place that picks what is drawn, with priority disabled, then pressed,
 * then hovered, then idle. Type selects behaviour by the numeric value of eImgBtnType: 1 is a
 * normal button that clicks on release, 2 is a toggle that flips and clicks on press, and any
 * other value shows press feedback without raising click. Only some setters redraw, so callers set
 * images and colours before the button is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ControlTemplateExamples
{
    public partial class imageButton : UserControl
    {
        /// <summary>
        /// The two state flags read by ChangeBtnState; only the mouse handlers, the IsPressed
        /// setter and Reset write them.
        /// </summary>
        private bool isPressed;
        private bool isEntered;
      
        /// <summary>
        /// ChangeBtnState draws ImageLoad when idle, ImageHover while the pointer is over the
        /// control, and ImageDown both while pressed and while disabled.
        /// </summary>
        private ImageSource imageLoad;
        private ImageSource imageUp;
        private ImageSource imageHover;
        private ImageSource imageDown;
        private ImageSource imageDisable;

        private FontFamily textFamily;
        private double textSize;
        private Brush textColor;
        /// <summary>
        /// Label colour used both while hovered and while pressed.
        /// </summary>
        private Brush textColorHover;

        /// <summary>
        /// Raised with this control as sender and null event args, so handlers must not read the
        /// args.
        /// </summary>
        public event RoutedEventHandler click;

        /// <summary>
        /// isType starts at 1, the value of NORMAL_BUTTON, so a button whose Type is never set
        /// clicks on release.
        /// </summary>
        private bool isEnable = true;
        private int isGroup = 1;
        private int isType = 1;
        private string text = "";

        /// <summary>
        /// Members take the default values 0, 1 and 2 in order, and these integers are what the
        /// mouse handlers compare Type against.
        /// </summary>
        public enum eImgBtnType
        {
            LOGO_BUTTON,	//Standalone
            NORMAL_BUTTON, //default
            TOGGLE_BUTTON //single selected
        };

        public imageButton()
        {
            this.InitializeComponent();
        }
     

       
        #region property

        public int Group
        {
            get
            {
                return isGroup;
            }
            set
            {
                isGroup = value;
            }
        }

        public int Type
        {
            get
            {
                return isType;
            }
            set
            {
                isType = value;
            }
        }

        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                isEnable = value;
                // Redraws at once so disabling greys the label immediately; while isEnable is
                // false every mouse handler does nothing.
                ChangeBtnState();
             
            }
        }

        public bool IsPressed
        {
            get
            {
                return isPressed;
            }
            set
            {
                isPressed = value;
                // Setting this from code redraws, and for Type 2 it also decides whether enter and
                // leave are ignored.
                ChangeBtnState();
            }
        } 
     

        /// <summary>
        /// Clears both flags so a toggled or held button returns to the ImageLoad look.
        /// </summary>
        public void Reset()
        {
            isPressed = false;
            isEntered = false;
            ChangeBtnState();
        }

        public ImageSource ImageLoad
        {
            get
            {
                return imageLoad;
            }
            set
            {
                imageLoad = value;
                // This is the only image setter that redraws, so assigning ImageLoad makes the
                // control show something; the other images take effect on the next state change.
                ChangeBtnState();
            }        
        }

        public ImageSource ImageUp
        {
            get
            {
                return imageUp;
            }
            set
            {
                imageUp = value;
            }
        }

        public ImageSource ImageHover
        {
            get
            {
                return imageHover;
            }
            set
            {
                imageHover = value;
            }
        }

        public ImageSource ImageDown
        {
            get
            {
                return imageDown;
            }
            set
            {
                imageDown = value;
            }
        }

        public ImageSource ImageDisable
        {
            get
            {
                return imageDisable;
            }
            set
            {
                imageDisable = value;
            }
        }

        public String Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;               
                // Pushed straight to the label; no redraw is needed because the text does not
                // depend on state.
                labelBtn.Content = text;
            }
        }

        public FontFamily TextFamily
        {
            get
            {
                return textFamily;
            }
            set
            {
                textFamily = value;
                labelBtn.FontFamily = textFamily;
            }
        }

        public double TextSize
        {
            get
            {
                return textSize;
            }
            set
            {
                textSize = value;
                labelBtn.FontSize = textSize;
            }
        }

        public Brush TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                // Applied to the label now and reused by ChangeBtnState for the idle look;
                // TextColorHover, by contrast, shows only after a state change.
                labelBtn.Foreground = textColor;
            }
        }


        public Brush TextColorHover
        {
            get
            {
                return textColorHover;
            }
            set
            {
                textColorHover = value;
            }
        }
        #endregion




        private void imageBtn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (isEnable)
            {               
                // A toggle that is down keeps its pressed image, so hover is ignored until it is
                // released.
                if (Type == 2 && isPressed == true)
                {
                    return;
                }

                isEntered = true;
                ChangeBtnState();
            }
        }

        private void imageBtn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (isEnable)
            {               
                // Same guard as on enter; for other types leaving clears isPressed, so a normal
                // button released outside the control raises no click.
                if (Type == 2 && isPressed == true)
                {
                    return;
                }

                isPressed = false;
                isEntered = false;
                ChangeBtnState();
            }
        }

        private void imageBtn_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isEnable)
            {
                // Every press flips the toggle and notifies immediately; handlers read IsPressed
                // to learn the new state.
                if (Type == 2)
                {
                    isPressed = !isPressed;

                    if (click != null)
                        click(this, null);
                }
                else
                {
                    // Non-toggle types only mark the press here; for Type 1 the click is decided
                    // on release.
                    isPressed = true;
                }

                ChangeBtnState();
            }
        }

        private void imageBtn_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isEnable) 
            {
                if (Type != 2) //extend for switch
                {
                    if (Type == 1)
                    {
                        // isPressed is still true only if the pointer has not left since the
                        // press, because MouseLeave clears it.
                        if (isPressed)
                        {
                            isPressed = false;
                            // ChangeBtnState below replaces this source in the same call with the
                            // hover or idle image.
                            imageBtn.Source = imageUp;

                            if (click != null)
                                click(this, null); 
                        }                    
                    }                   
                }

                ChangeBtnState();
            }
        }

        public void ChangeBtnState()
        {
            // Disabled wins over every other flag: down image with a fixed opaque grey label of
            // 100,100,100.
            if (!isEnable)
            {
                imageBtn.Source = imageDown;
                labelBtn.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
                return;
            }

            if (isPressed)
            {
                imageBtn.Source = imageDown;
                labelBtn.Foreground = textColorHover;
                return;
            }

            // Hover applies only when not pressed, because the pressed branch returns first.
            if (isEntered)
            {
                imageBtn.Source = imageHover;
                labelBtn.Foreground = textColorHover;
                return;
            }

            // Idle fallback when no flag is set.
            imageBtn.Source = imageLoad;
            labelBtn.Foreground = textColor;
        }
    }

 
}
