/*
 * Declares the widget kinds and the three scroll speeds shared across the display code.
 */
namespace SimulaDisplay
{
    public enum WidgetTypes { WIDGET_TYPE_MAIN, WIDGET_TYPE_LOGO, WIDGET_TYPE_PHOTO, WIDGET_TYPE_TEXT, WIDGET_TYPE_SCROLL, WIDGET_TYPE_TIMER,
                               WIDGET_TYPE_BLANK };

    public enum ScrollSpeed { High, Normal, Low };

}
