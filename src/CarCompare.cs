/*
 * Ranks cars for sorting: the higher lap comes first, then the higher waypoint index, then the
 * smaller distance to the next waypoint.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

internal class CarCompare : IComparer<CarBase>
{
    public int Compare(CarBase car1, CarBase car2)
    {
        if (car1.lap != car2.lap)
        {
            return -car1.lap.CompareTo(car2.lap);
        }
        if (car1.tempWPIndex != car2.tempWPIndex)
        {
            return -car1.tempWPIndex.CompareTo(car2.tempWPIndex);
        }
        return car1.distance.CompareTo(car2.distance);
    }
}
