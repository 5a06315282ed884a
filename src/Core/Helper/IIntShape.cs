/*
 * A set of grid cells: a membership test and an enumeration of its positions.
 */
using System.Collections.Generic;

namespace Terminus.Core.Helper
{
    public interface IIntShape
    {
        bool Contains(IntVector2 position);
        IEnumerable<IntVector2> GetPositions();
    }
}
