/*
 * Cuts a sequence into consecutive read-only blocks of blockSize items, with the last block
 * possibly shorter, and returns them as a read-only list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using CalraVia.IRSplit.Common.Diagnostics;


namespace CalraVia.IRSplit.Common.Extensions
{
    public static class EnumerableEx
    {

        public static ReadOnlyCollection<IEnumerable<T>> Split<T>(this IEnumerable<T> listToSplit,
                                                                  int blockSize)
        {
            Check.ValidateNotNullPrecondition(listToSplit);
            Check.ValidatePrecondition(blockSize > 0);

            // Count() enumerates the source once just to size the list, and the foreach then walks
            // it again. For example, 10 items in blocks of 3 gives 3 full chunks plus 1 for the
            // remainder, so 4.
            int itemsCount = listToSplit.Count();
            int chunksCount = itemsCount / blockSize;
            if (itemsCount % blockSize > 0)
            {
                chunksCount++;
            }

            var list = new List<IEnumerable<T>>(chunksCount);
            var sublist = new List<T>(blockSize);

            foreach (T item in listToSplit)
            {
                sublist.Add(item);

                if (sublist.Count >= blockSize)
                {
                    list.Add(new ReadOnlyCollection<T>(sublist));

                    // A fresh list is needed because the ReadOnlyCollection just added wraps the
                    // old one and would otherwise keep growing.
                    sublist = new List<T>(blockSize);
                }
            }

            if (sublist.Count > 0)
            {
                list.Add(new ReadOnlyCollection<T>(sublist));
            }


            var readOnlyColletion = new ReadOnlyCollection<IEnumerable<T>>(list);
            return readOnlyColletion;
        }

    }
}
