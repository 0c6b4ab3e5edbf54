using System;
using System.Windows;
using System.Windows.Input;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    // Basically creating an EventArgs class to share to the outside the information from the Map Shape's MouseArgs,
    // So we can figure out where the mouse was during a mouse button up.

    // Pipeline EventArgs or Delegate Types

    public delegate void RegionMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void RegionMouseEnterEventHandler(object sender, EventArgs e);
    public delegate void RegionMouseLeaveEventHander(object sender, EventArgs e);

    public delegate void RegionLabelDataChangedEventHandler(object sender, System.EventArgs e);

    public delegate void RegionLabelConditionsChangedDataEventHandler(object sender, System.EventArgs e);

    public delegate void RegionFillConditionsChangedEventHandler(object sender, System.EventArgs e);

    public delegate void RegionFillCriteriaChangedEventHandler(object sender, System.EventArgs e);
}
