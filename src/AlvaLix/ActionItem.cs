/*
 * Groups Cls_ScaleItem lists under integer keys, enumerated in ascending key order.
 */
using System.Collections.Generic;

namespace AlvaLix
{
    public class ActionItem
    {
        public SortedDictionary<int, List<Cls_ScaleItem>> Actions { get; set;}
    }
}
