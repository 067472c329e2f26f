/*
 * Holds one chart point: a date and the points still remaining then, as Project's plot methods
 * build it.
 */
using System;

namespace UseCaseManager.BO
{
    public class DataItem
    {
        public DateTime Date;
        public int Value;

        public DataItem(DateTime date, int value)
        {
            Date = date;
            Value = value;
        }
    }
}
