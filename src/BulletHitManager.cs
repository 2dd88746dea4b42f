/*
 * Routes bullet hits. SendHitDescriptor sends an OnHit message up the first collider's hierarchy
 * and spawns a surface hit effect chosen from that object's layer or tag. The private fillers
 * rewrite a descriptor for special armor outcomes. GetHitTypeBySpecialType maps an armor special
 * type to a hit type, and FillHitDescriptorByHitType dispatches that hit type to the fire,
 * critical-strike or explosion filler. The fire and critical-strike fillers only edit fields,
 * whereas the explosion filler also queries physics spheres, passes what it finds to
 * Utils.DeliverOnHitMessage and plays an explosion effect.
 */
using UnityEngine;

public static class BulletHitManager {
	
    private static HitType GetHitTypeBySpecialType(ArmorSpecialType type)
    {
        switch (type)
        {
            case ArmorSpecialType.FIRE:
                return HitType.Fire_Hit;
            case ArmorSpecialType.CRITICAL_STRIKE:
                return HitType.CriticalStrike_Hit;
            case ArmorSpecialType.EXPLOSIVE:
                return HitType.Explosion_Hit;
            default:
                // Any other special type yields None, which FillHitDescriptorByHitType matches
                // with no case, leaving the descriptor untouched.
                return HitType.None;
        }
    }

    private static void FillHitDescriptorByHitType(AIHumanBehaviour_Wrapper beh, HitType  hitType, float damageMultiplier, BaseAdditionalInfo addInfo, ref HitDescriptor hitDescriptor)
    {
        switch (hitType)
        {
            case HitType.Fire_Hit:
                FillHitDescriptorFire(beh, damageMultiplier, addInfo, ref hitDescriptor);
                break;
            case HitType.CriticalStrike_Hit:
                FillHitDescriptorCriticalStrike(beh, damageMultiplier, addInfo, ref hitDescriptor);
                break;
            case HitType.Explosion_Hit:
                FillHitDescriptorExplosion(beh, damageMultiplier, addInfo, ref hitDescriptor);
                break;
        }
    }
    
    /// <summary>
    /// Convenience overload that discards the flag; in the code shown, the flag is left false on
    /// every path.
    /// </summary>
    public static void SendHitDescriptor(float damageMultiplier, float fireRate, HitDescriptor hitDescriptor)
    {
        bool changedHitDesr;
        SendHitDescriptor(damageMultiplier, fireRate, hitDescriptor, out changedHitDesr);
    }
    public static void SendHitDescriptor(float damageMultiplier, float fireRate, HitDescriptor hitDescriptor, out bool changedHitDesr)
    {
        changedHitDesr = false;
        if (hitDescriptor == null)
        {
            return;
        }

        // Only colliders[0] receives the message and decides the effect, so callers must supply at
        // least one collider.
        hitDescriptor.colliders[0].transform.SendMessageUpwards("OnHit", hitDescriptor, SendMessageOptions.DontRequireReceiver);

        var go = hitDescriptor.colliders[0].gameObject;
        string tag = go.tag;

        // The effect key starts as the object's tag. Layer checks come first: ground and terrain
        // layers map to "Ground", the water layer maps to "Water", and the three water reflection
        // or refraction ghost tags map to "Stone".
        if (go.layer == Const.GroundLayer || go.layer == Const.TerrainLayer)
        {
            tag = "Ground";
        }
        else if (go.layer == Const.WaterLayer)
        {
            tag = "Water";
        }
        else if (go.tag == "WaterReflectionGhost" || go.tag == "WaterReflectionRefractionGhost" || go.tag == "WaterRefractionGhost")
        {
            tag = "Stone";
        }

        // If no effect is registered for the resulting key, the hit produces no visual.
        if (EffectsRoot.HasEffectForMaterial(tag))
        {
            EffectsRoot.SpawnHitEffect(tag, hitDescriptor);
        }
    }
	
    private static void FillHitDescriptorFire(AIHumanBehaviour_Wrapper beh, float damageMultiplier, 
        BaseAdditionalInfo addInfo, ref HitDescriptor hitDescriptor)
    {
        if (hitDescriptor == null || hitDescriptor.colliders[0] == null)
        {
            return;
        }
		
		FireInfo fireInfo = addInfo as FireInfo;
		
		if (fireInfo == null)
		{
			return;
		}
			
        // A fire proc deals no direct damage. Instead it marks the hit as flamethrower and flags
        // its proc message for display.
        hitDescriptor.damage = 0f;
        hitDescriptor.hitType = WeaponHitType.FLAMETHROWER;
        hitDescriptor.procMessageId = addInfo.ProcMessageId;    
        hitDescriptor.needShowProcMessage = true;
    }

	private static void FillHitDescriptorExplosion (AIHumanBehaviour_Wrapper beh, float damageMultiplier, BaseAdditionalInfo addInfo, ref HitDescriptor hitDescriptor)
    {
        if (hitDescriptor == null)
        {
            return;
        }
		
		ExplosionInfo expInfo = addInfo as ExplosionInfo;
		
		if (expInfo == null)
		{
			return;
		}
			
        int mask = 1 << LayerMask.NameToLayer("medium_decoration");
        // LayerMask.NameToLayer returns -1 for an unknown name, and masking with 31 keeps the
        // shift inside a 32-bit mask.
        mask |= 1 << (LayerMask.NameToLayer("medium_decoration_water_reflection") & 31);
        mask |= 1 << (LayerMask.NameToLayer("small_decoration_water_reflection") & 31);

        // Player or ally blasts reach the enemy layer; any other owner reaches the ally and player
        // layers instead.
        mask |= (hitDescriptor.projectileOwner == WeaponOwner.Player ||
                    hitDescriptor.projectileOwner == WeaponOwner.Ally)
            ? 1 << (Const.EnemyLayer & 31)
            : 1 << (Const.AllyLayer & 31) | 1 << (Const.PlayerLayer & 31);

        mask |= 1 << (Const.WaterLayer & 31);

        var epicCenter = hitDescriptor.position;
        Collider[] hitColliders = Physics.OverlapSphere(epicCenter, expInfo.Radius, mask);
        if (hitColliders.Length > 0)
        {
            hitDescriptor.colliders = hitColliders;
            // Damage is scaled by the multiplier; for example, 200 * 1.5 = 300. The hit point is
            // cleared to zero and the blast center moves to explosionPosition.
            hitDescriptor.damage = expInfo.Damage * damageMultiplier;
            hitDescriptor.explosionPosition = epicCenter;
            hitDescriptor.position = Vector3.zero;
            hitDescriptor.explosion = true;
            hitDescriptor.hitType = WeaponHitType.NONE;
            hitDescriptor.killedMessageId = addInfo.KilledMessageId;
            hitDescriptor.needShowKilledMessage = true;
            hitDescriptor.powerExplosion = expInfo.PowerExplosion;

            Utils.DeliverOnHitMessage(hitColliders, hitDescriptor);
        }

        bool bInWater = false;
        // The first sphere includes the water layer, so a water collider is found here. The blast
        // counts as underwater when the water's y plus 0.2 is above the center: water at y 1.0
        // against a blast at 1.1 counts, since 1.2 > 1.1.
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.transform.gameObject.GetComponent<Water>() != null)
            {
                if (hitCollider.transform.position.y + 0.2f > epicCenter.y)
                {
                    bInWater = true;
                }
            }
        }

        // A second pass with TankRadius reaches enemy tanks at zero damage, and only for player or
        // ally blasts. Other owners get mask 0, so that sphere finds nothing.
        mask = hitDescriptor.projectileOwner == WeaponOwner.Player ||
                     hitDescriptor.projectileOwner == WeaponOwner.Ally
            ? 1 << Const.EnemyTankLayer
            : 0;
        
        hitColliders = Physics.OverlapSphere(epicCenter, expInfo.TankRadius, mask);
        if (hitColliders.Length > 0)
        {
            hitDescriptor.colliders = hitColliders;
            hitDescriptor.damage = 0f;
            hitDescriptor.explosionPosition = epicCenter;
            hitDescriptor.position = Vector3.zero;
            hitDescriptor.explosion = true;
            hitDescriptor.hitType = WeaponHitType.NONE;
            hitDescriptor.killedMessageId = addInfo.KilledMessageId;
            hitDescriptor.needShowKilledMessage = true;
            hitDescriptor.powerExplosion = expInfo.PowerExplosion;

            Utils.DeliverOnHitMessage(hitColliders, hitDescriptor);
        }

        // The grenade explosion effect plays at the center whether or not anything was caught,
        // using the water flag from the first pass.
        var explosionType = EffectsRoot.ExplosionType.GrenadeExplosion;
        EffectsRoot.PlayExplosion(explosionType, epicCenter, bInWater);
	}
	
	private static void FillHitDescriptorCriticalStrike (AIHumanBehaviour_Wrapper beh, float damageMultiplier, BaseAdditionalInfo addInfo, ref HitDescriptor hitDescriptor)
	{
		if (hitDescriptor == null)
        {
            return;
        }
		
		CriticalStrikeInfo csInfo = addInfo as CriticalStrikeInfo;
		
		if (csInfo == null)
		{
			return;
		}
			
	    // Scales the damage already on the descriptor; for example, 40 * 2.5 = 100. The proc
	    // message is flagged for display.
	    hitDescriptor.damage *= csInfo.Multiplier;
	    hitDescriptor.criticalStrike = true;
		hitDescriptor.procMessageId = addInfo.ProcMessageId;
        hitDescriptor.needShowProcMessage = true;		
	}
}
