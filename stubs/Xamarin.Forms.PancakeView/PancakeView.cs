// Stand-in for Xamarin.Forms.PancakeView (PancakeView): a content view that keeps its border and
// gradient in bindable properties; nothing is drawn, the phone prints its content.
namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Border and gradient values are only stored, unlike the real PancakeView, which draws the
    /// border and a background gradient from them.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(float), typeof(PancakeView), 0f);

        public static readonly BindableProperty BackgroundGradientStartColorProperty =
            BindableProperty.Create(nameof(BackgroundGradientStartColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientEndColorProperty =
            BindableProperty.Create(nameof(BackgroundGradientEndColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientAngleProperty =
            BindableProperty.Create(nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public float BorderThickness
        {
            get { return (float)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Color BackgroundGradientStartColor
        {
            get { return (Color)GetValue(BackgroundGradientStartColorProperty); }
            set { SetValue(BackgroundGradientStartColorProperty, value); }
        }

        public Color BackgroundGradientEndColor
        {
            get { return (Color)GetValue(BackgroundGradientEndColorProperty); }
            set { SetValue(BackgroundGradientEndColorProperty, value); }
        }

        public int BackgroundGradientAngle
        {
            get { return (int)GetValue(BackgroundGradientAngleProperty); }
            set { SetValue(BackgroundGradientAngleProperty, value); }
        }
    }
}
