/*
 * Caret side; None is 0 and so is the default value.
 */
namespace TMPro
{
    public enum CaretPosition
    {
        None,
        Left,
        Right
    }
}
