/*
 * Builds and repairs a tree of GameplayRef points, one per dummy GameObject or per external
 * variable, and GameplayRefBind objects that link each point to a target node, all kept as
 * children of this creator. RepairTreeAndRefs is the central pass: it registers dummies with the
 * storages from GetStorages, creates missing refs and binds, and in edit mode destroys stale ones.
 * Convert and CollapseOld drop the binds before the base work. RestoreDependency maps each
 * element's external variable to its index in _screenplayExternalVariables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class RefsGameplayTreeCreator : SceneGameplayTreeCreator, IRefsTreeCreator
{
    /// <summary>
    /// Snapshots of the child refs and binds, reread from the children at several points; they go
    /// stale when children are added or destroyed in between.
    /// </summary>
    public List<GameplayRef> _refs = new List<GameplayRef>();
	public List<GameplayRefBind> _refBinds = new List<GameplayRefBind>();
	
	DummyVisuals dummyVisuals;
	public List<ScreenplayExternalVariable> _screenplayExternalVariables = new List<ScreenplayExternalVariable>();
	
	public static bool DestroyStraitRefsOnDestroyGamplayRefs = true;
	
	public RefsGameplayTreeCreator()
	{
		dummyVisuals = new DummyVisuals();
	}
	
	private void Awake()
	{
		_externalsConfig = null;
	}
	
	public virtual List<IDummiesStorage> GetStorages()
	{
		// With this base version the storage loops find nothing, and RepairTreeAndRefs in edit
		// mode destroys every ref without an external variable, since no storage then holds any
		// dummy.
		return new List<IDummiesStorage>();
	}
	
	public virtual void SetGizmosVisible(bool filter)
	{
	}
	
	public void AddDummiesToStorages()
	{
		_refs = TreeUtils.GetChildComponents<GameplayRef>(gameObject);
		_refBinds = TreeUtils.GetChildComponents<GameplayRefBind>(gameObject);
		
		var storages = GetStorages();
		foreach (var reference in _refs)
		{
		    if (reference.Dummy)
			foreach (var storage in storages)
				storage.TryAddGameplayRef(reference.Dummy);
		}
	}
	
	public void CreateGameplayRefBind(GameplayRef owner, IRefTarget target, int index)
	{
		var bind = TreeUtils.AddGameObjectWithComponent<GameplayRefBind>("Bind", gameObject);
		bind.SetOwnerAndTarget(owner, TreeUtils.ConvertToComponent<GameplayElement>(target));
	}
	
	public void CreateGameplayRef(GameObject dummy)
	{
		var point = TreeUtils.AddGameObjectWithComponent<GameplayRef>(dummy.name, gameObject);
		point.SetDummiesOwner(this);
		point.Dummy = dummy;
		dummyVisuals.OrderGameplayRef(point, TreeUtils.GetChildComponents<GameplayRef>(gameObject));
	}
	
	public GameplayRef CreateGameplayRef()
	{
		// A ref made this way has no dummy; its ExternalVariable component is what keeps
		// RepairTreeAndRefs from destroying it.
		var point = TreeUtils.AddGameObjectWithComponent<GameplayRef>("ExternalVar", gameObject);
		point.externalVariable = point.gameObject.AddComponent<ExternalVariable>();
		dummyVisuals.OrderGameplayRef(point, TreeUtils.GetChildComponents<GameplayRef>(gameObject));
		return point;
	}
	
	public void OrderGameplayRefs()
	{
		dummyVisuals.OrderGameplayRefs(TreeUtils.GetChildComponents<GameplayRef>(gameObject));
		OrderGameplayBinds(TreeUtils.GetChildComponents<GameplayRefBind>(gameObject));
	}
	
	private void OrderGameplayBinds(List<GameplayRefBind> binds)
	{
		// All external refs go to the origin before any coroutine starts, because StartCoroutine
		// runs each routine up to its first yield at once; the routines run on the binds, so
		// destroying a bind stops its routine.
		foreach (var bind in binds)
		{
			if (bind.GetOwnerPoint().externalVariable!=null)
				bind.GetOwnerPoint().transform.position = Vector3.zero;
		}
		foreach (var bind in binds)
		{
			if (bind.GetOwnerPoint().externalVariable!=null)
				bind.StartCoroutine(TreeUtils.ConvertToComponent<Element_Base>(bind.GetTargetNode()).OrderStandartExternal(bind.GetOwnerPoint().externalVariable));
		}
	}
	
	public override void CollapseOld()
	{
		DestroyMonobehs<GameplayRefBind>(true);
		CollapceMonobehs<ExternalVariable>(true, true);
		
		base.CollapseOld();
	}
	
	public override void Convert()
	{
		// RestoreDependencies runs last so that RestoreDependency finds the converted variables in
		// _screenplayExternalVariables, which is filled just above.
		DestroyMonobehs<GameplayRefBind>(true);
		ConvertToObjects<ExternalVariable, ScreenplayExternalVariable>(_screenplayExternalVariables);
		
		base.Convert();
		RestoreDependencies<Element_Base>();
	}
	
	public override void ClearMonobehs()
	{
		DestroyMonobehs<ExternalVariable>(true);

		base.ClearMonobehs();
	}
	
	public void RepairTreeAndRefs()
	{
		_refs = TreeUtils.GetChildComponents<GameplayRef>(gameObject);
		_refBinds = TreeUtils.GetChildComponents<GameplayRefBind>(gameObject);
		
		// A creator that also carries an ANode_Base only has its caches refreshed, and the repair
		// below is skipped.
		if (GetComponent<ANode_Base>()) return;
		
		RepairTree();
		
		List<IRefTarget> targetList = TreeUtils.GetChildComponents<IRefTarget>(gameObject);
		
		//create refs for all dummies in storages
		foreach (var target in targetList)
		{
			target.Init();
			if (target.GetAllDummies()!=null)
			foreach (var dummy in target.GetAllDummies())
			if ((GetStorages().Find(storage => storage.TryAddGameplayRef(dummy)) != null) &&
			    (_refs.Find(reference => reference.Dummy == dummy) == null))
				CreateGameplayRef(dummy);
		}

		_refs = TreeUtils.GetChildComponents<GameplayRef>(gameObject);
		
		List<GameObject> dummies = new List<GameObject>();
		GetStorages().ForEach(storage => storage.AddRangeToList(dummies));
		foreach (var dummy in dummies)
			if (_refs.Find(reference => reference.Dummy == dummy) == null)
				CreateGameplayRef(dummy);
		
		if (!Application.isPlaying)
		{
			foreach (var point in _refs)
			{
				point.SetDummiesOwner(this);

				// Refs whose dummy is gone or held by no storage are destroyed, except
				// external-variable refs, which carry no dummy; this happens only outside play
				// mode.
				if (point.Dummy == null || dummies.Find(s => s == point.Dummy) == null)
				{
					if (point.externalVariable == null)
						DestroyImmediate(point.gameObject);
				}
			}
		}
		
		_refs = TreeUtils.GetChildComponents<GameplayRef>(gameObject);
		
		foreach (var target in targetList)
		{
		    var gnode = TreeUtils.ConvertToComponent<GameplayElement>(target);
		    gnode.name = target.GetType().ToString();
			if (target.GetAllDummies()!=null)
			foreach (var dummy in target.GetAllDummies())
			{
				GameplayRef ownerGameplayRef = _refs.Find(p => p.Dummy == dummy);
				// A bind is created for each dummy that has a ref but no bind to this node yet;
				// _refBinds is not reread here, so these new binds are outside the cleanup pass
				// below.
				if ((ownerGameplayRef != null) && (_refBinds.Find(b => (b.GetOwnerPoint() == ownerGameplayRef) && 
				    (b.GetTargetNode() == gnode)) == null))
					CreateGameplayRefBind(ownerGameplayRef, target, -1);
			}
		}
		
        foreach (var bind in _refBinds)
		{
			if (!bind)
				continue;
			var target = bind.GetTargetNode() ? TreeUtils.ConvertToComponent<IRefTarget>(bind.GetTargetNode()) : null;
			// Example: binds A and B share owner and target. A finds B and is destroyed at once,
			// and when B is checked the b&& test skips the destroyed A, so B stays; exactly one
			// bind of any such group survives.
			var duplicate = _refBinds.Find(b=>b&&(b!=bind)&&(b.GetOwnerPoint() == bind.GetOwnerPoint()) && (b.GetTargetNode() == bind.GetTargetNode()));
			if ((duplicate != null) || (bind.GetOwnerPoint() == null) || (bind.GetTargetNode() == null))
				DestroyImmediate(bind.gameObject);
			else if (bind.GetOwnerPoint().Dummy && (target.GetAllDummies() == null || !target.GetAllDummies().Contains(bind.GetOwnerPoint().Dummy)))
				target.TryAddDummyRef(bind.GetOwnerPoint().Dummy);
		}
		
		_refBinds = TreeUtils.GetChildComponents<GameplayRefBind>(gameObject);
	}
		
	public void TryAddStandartExternal(Element_Base.External e, Element_Base target, bool onlyStandart)
	{
		if (e.externalData == null)
			return;
		
		if (onlyStandart && !e.externalData.standart)
			return;
		
		e.visible = true;
		
		if (!string.IsNullOrEmpty(e.externalData.xlsId))
		{
			var externalRef = CreateGameplayRef();
			externalRef.externalVariable.id = e.externalData.xlsId;
			
			var existingVars = TreeUtils.GetChildComponents<ExternalVariable>(gameObject);
			// Appends a counter until the id is unique among this creator's ExternalVariables:
			// with base id A and others already named A and A1, it tries A, then A1, and settles
			// on A2.
			int count = 1;
			while (existingVars.Find(a => (a.id == externalRef.externalVariable.id) &&
			       (a != externalRef.externalVariable)) != null)
			{
				externalRef.externalVariable.id = e.externalData.xlsId + count.ToString();
				count++;
			}
			
			externalRef.externalVariable.value = e.externalData.defaultValue;
			e.externalVar = externalRef.externalVariable;
			CreateGameplayRefBind(externalRef, target, -1);
			externalRef.transform.position = Vector3.zero;
			StartCoroutine(target.OrderStandartExternal(externalRef.externalVariable));
		}
	}
		
	public void TryConnectBind(Vector3 position, List<GameplayRef> editingGameplayRefs, float connectEps)
	{
        List<IRefTarget> targetList = TreeUtils.GetChildComponents<IRefTarget>(gameObject);

		foreach (var target in targetList)
		{
			GameplayElement node = TreeUtils.ConvertToComponent<GameplayElement>(target);
		
			foreach (var point in editingGameplayRefs)
			{
				if (!TreeUtils.GetChildComponents<GameplayRef>(gameObject).Contains(point))
					continue;
			    if (!point.Dummy)
					continue;
				// connectEps is compared with a squared distance, so 0.25 connects nodes within
				// 0.5 units; the bind is made only when the target accepts the dummy.
				if (((node.transform.position - position).sqrMagnitude < connectEps) && target.TryAddDummyRef(point.Dummy))
					CreateGameplayRefBind(point, target, -1);
			}
		}
	}
	
	protected override void RestoreDependency(MonoBehaviour example)
	{
		base.RestoreDependency(example);
		
		if (example as Element_Base)
		{
			var externals = (example as Element_Base).externals;
			foreach (var external in externals)
			{
				if (external!=null && external.externalVar!=null)
					external.screenplayExternalVar = _screenplayExternalVariables.IndexOf(_screenplayElements[_gameplayElements.IndexOf(external.externalVar)] as ScreenplayExternalVariable);
			}
		}
	}
	
	protected override void SwitchDependency(object dependent, MonoBehaviour component, object newComponent, bool switchAll)
	{
		if (switchAll && component as ExternalVariable && dependent as Element_Base)
		{
			// Every external pointing at the old variable is retargeted.
			(dependent as Element_Base).externals.FindAll(e => e.externalVar == component as ExternalVariable).ForEach(e => e.externalVar = newComponent as ExternalVariable);
		}
		base.SwitchDependency(dependent, component, newComponent, switchAll);
	}
	
	static ExternalsConfig _externalsConfig;
	public static ExternalsConfig ExternalsConfig
	{
		get
		{
			// Loaded from the XML file on first access and shared by all instances until Awake
			// clears it.
			if (_externalsConfig == null)
			{
				_externalsConfig = Utils.DeserializeObject<ExternalsConfig>
					("Assets/Configs/XML/Externals.xml");
			}
			return _externalsConfig;
		}
	}

    public string GetAllExternalsText(string prefix)
    {
        string externalVarText = string.Empty;
		List<GameplayRef> refs = TreeUtils.GetChildComponents<GameplayRef>(gameObject);
		
		foreach (var reference in refs)
		{
			if (reference.externalVariable && !string.IsNullOrEmpty(reference.externalVariable.id) &&
			    !string.IsNullOrEmpty(reference.externalVariable.value))
				externalVarText += prefix + reference.externalVariable.id + "=" + reference.externalVariable.value + ", ";
		}

        return externalVarText;
    }

    public void SetVisible(bool visible)
    {
        // Repairs first so that _refs and _refBinds hold the current children before their flags
        // are set.
        RepairTreeAndRefs();

        if (ActionTree != null)
        ActionTree.SetVisible(visible);
		
        _refs.ForEach(r => r.Visible = visible);
        _refBinds.ForEach(r => r.Visible = visible);
    }
}
