/*
 * An empty concrete subclass, so BaseDesignDummy's visibility and cleanup can be attached as a
 * component; VantagePoint derives from it.
 */
using UnityEngine;

public class DesignDummy : BaseDesignDummy
{
}
