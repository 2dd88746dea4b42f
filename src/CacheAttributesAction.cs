/*
 * Refreshes one player's locally cached attributes. Start empties that player's cache and asks
 * Gluon for the named attributes, passing Handle_GetAttributes as the callback. The callback adds
 * the returned attributes only when the request succeeded, then reports the outcome through
 * CheckMessageAndFinish.
 */
using System.Collections.Generic;
using zenmetor.Gluon;

public class CacheAttributesAction : ZenmetorOnAction
{
    private string _playerId;
    private HashSet<string> _names;
    
    #region ZenmetorOnSequence interface

	public CacheAttributesAction(string playerId, HashSet<string> names)
    {
        _playerId = playerId;
        _names = names;
    }

    public override void Start()
    {
        base.Start();

        var cachedAttributes = ZenmetorOnHandler.Data.GetCachedAttributes(_playerId);
        // The cache is cleared before the request is sent, so a failed request leaves it empty
        // rather than holding old values.
        cachedAttributes.Clear();

        Gluon.Instance.GetAttributes(_playerId, new List<string>(_names), Handle_GetAttributes);
    }

    void Handle_GetAttributes(GetAttributesMessage message)
    {
        // A reply that arrives once the action is past Started in the ActionState order is dropped
        // and does not touch the cache.
        if (actionState > ActionState.Started)
        {
            return;
        }

        var cachedAttributes = ZenmetorOnHandler.Data.GetCachedAttributes(_playerId);
        if (message.succeeded == true)
        {
            cachedAttributes.AddAttributes(message.response.attributes);
        }

        CheckMessageAndFinish(ZenmetorOnActionResult.ErrorType.Error, message.succeeded, message.response);
    }

    protected override void Release()
    {
        base.Release();
    }

    #endregion
}
