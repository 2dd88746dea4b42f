/*
 * Action sequence that queues a single CacheAttributesAction for the current player's id and the
 * given attribute names, then starts.
 */
using System.Collections.Generic;

public class CurrentPlayerCacheAttributesAction : ZenmetorOnActionSequence
{
    private HashSet<string> _attributes;

    public CurrentPlayerCacheAttributesAction(HashSet<string> attributes)
    {
        _attributes = attributes;
    }

    public override void Start()
    {
        // When the state check fails, nothing is queued and base.Start is not called.
        if (CheckZenmetorOnState() == false) return;

        Add(new CacheAttributesAction(ZenmetorOnHandler.PlayerId, _attributes));
        base.Start();
    }
}
