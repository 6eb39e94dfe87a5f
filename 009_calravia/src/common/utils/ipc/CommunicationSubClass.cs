/*
 * Declares a NativeWindow subclass that adds no members of its own.
 */
using System.Windows.Forms;
using calravia.GaldeTix.validation;
using calravia.GaldeTix;

namespace calravia.common.utils.ipc
{
    public class CommunicationSubClass : NativeWindow
    {
        public CommunicationSubClass()
        {
        }
    }
}
