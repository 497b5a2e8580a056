/*
 * Groups tasks under a string key. A group is past due when its first task is, and an empty group
 * never is.
 */
using MvvmHelpers;
using System.Collections.Generic;
using ValviRa.Model.Extensions;

namespace ValviRa.Model
{
    public class TaskGrouping : Grouping<string, Task>
    {
        public TaskGrouping(string key, IEnumerable<Task> tasks) : base(key, tasks)
        {
        }

        public bool IsPastDue
        {
            get
            {
                return Count > 0 && Items[0].IsPastDue();
            }
        }
    }
}
