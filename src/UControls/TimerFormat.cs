/*
 * Declares a three-valued timer format enumeration: Long, Normal and Short.
 */
namespace SimulaDisplay.UControls
{
    public enum TimerFormat { Long, Normal, Short}
}
