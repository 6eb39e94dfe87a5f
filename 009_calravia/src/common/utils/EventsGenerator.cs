/*
 * Delegate types: one receives a new extra-directory value, the other a sender and a string.
 */
namespace calravia.common.utils
{
    public delegate void ExtraDirChangedHandler(string dirNewValue);
    public delegate void ZipEventHandler(object sender, string arg);
}
