/*
 * Virtual layout item that receives its data object through SetDataContext.
 */
namespace SRF.UI.Layout
{
    public interface IVirtualView
    {
        void SetDataContext(object data);
    }
}
