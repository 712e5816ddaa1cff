/*
 * Adds nothing to Queue<T>; it behaves exactly as the plain generic queue.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Memobus
{
    public class SynchronousQueue<T>:Queue<T>
    {
    }
}
