// Stand-in for the [SpringConfig] field attribute of the SimpleUnitySprings library (outside package, not available here).
// In the editor it only changes how the field is drawn; at run time it carries nothing.
using System;

namespace SimpleUnitySprings {
    [AttributeUsage(AttributeTargets.Field)]
    public class SpringConfigAttribute : Attribute {
    }
}
