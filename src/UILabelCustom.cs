/*
 * A label whose material can be overridden; the getter falls back to the base material when no
 * override is set.
 */
using UnityEngine;

public class UILabelCustom : UILabel
{
    private Material _overrideMaterial;

    public override Material material
    {
        get
        {
            return _overrideMaterial != null ? _overrideMaterial : base.material;
        }
    }

    public Material overrideMaterial
    {
        get
        {
            return _overrideMaterial;
        }

        // Detaches from the current panel and calls CreatePanel so the widget is registered again
        // with the new material.
        set
        {
            if (mPanel != null) mPanel.RemoveWidget(this);
            mPanel = null;

            _overrideMaterial = value;

            CreatePanel();
        }
    }
}
