/*
 * Adds a ForEach extension to List<T> that invokes the action on each item in list order.
 */
using System;
using System.Collections.Generic;

namespace ZalmeLin.Extensions
{
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this List<T> list, Action<T> action) 
        {
            foreach (var item in list)
            {
                action.Invoke(item);
            }
        }

       
    }


}
