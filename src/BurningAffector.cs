/*
 * Applies a timed burning effect to an AI character. While active, it sends a per-frame damage
 * OnHit up from the character's burning transform, keeps the enemy health bar shown, and attaches
 * a pooled fire effect. Init must run first to set the owner and the burning transform. Fire then
 * fills the reusable hit descriptor and starts the countdown, and Reset restarts the countdown
 * using parameters from an earlier Fire. When the countdown runs out the affector stops and
 * releases its effect, and Update also destroys any effect object still held while stopped once
 * its particles die out.
 */
using System;
using UnityEngine;

/// <summary>
/// Класс, реализующий эффект горения
/// </summary>
public class BurningAffector : BaseAffector
{
    GameObject _burningEffectObject;
    float _currentBurningTime;
    BurnProjectileLaunchParameters _launchParameters;
    /// <summary>
    /// Created once and reused for every damage tick. Its colliders field stays null, so receivers
    /// get only the damage plus the source, owner, weapon and tag set by Fire.
    /// </summary>
    HitDescriptor _hitDescriptor = new HitDescriptor();
    Transform _parentTransform;

    public override AffectorType affectorType
    {
        get
        {
            return AffectorType.BURNING;
        }
    }

    public override void Init(AIBehaviour aiBehaviour)
    {
        base.Init(aiBehaviour);

        if (aiBehaviour != null)
        {
            _parentTransform = aiBehaviour.BurningTransform();
        }
    }

    /// <summary>
    /// Does nothing until Fire has supplied parameters. While already burning, only the timer
    /// restarts, so no second effect is attached.
    /// </summary>
    public void Reset()
    {
        if (_launchParameters == null)
        {
            return;
        }
        
        _currentBurningTime = _launchParameters.duration;

        if (IsAffectorPlay())
        {
            return;
        }

        StartAffector();
        InstantiateBurningEffect();
    }

    public void Fire(BurnProjectileLaunchParameters launchParameters)
    {
        _launchParameters = launchParameters;

        StartAffector();

        _currentBurningTime = launchParameters.duration;
        _hitDescriptor.colliders = null;
        _hitDescriptor.headShotKoef = 1.0f;        
        // Reads the transform cached by Init, so Init with a non-null AIBehaviour has to come
        // first.
        _hitDescriptor.sourcePosition = _parentTransform.position;
        _hitDescriptor.projectileOwner = launchParameters.Owner;
        _hitDescriptor.weaponType = launchParameters.WeaponType;
        _hitDescriptor.tag = launchParameters.Tag;

        InstantiateBurningEffect();
    }

    void InstantiateBurningEffect()
    {
        _burningEffectObject = EffectsRoot.CaptureSFXEffect("fire_human_hit");
        if (_burningEffectObject != null)
        {
            _burningEffectObject.transform.parent = _parentTransform;
            _burningEffectObject.transform.localPosition = Vector3.zero;
            _burningEffectObject.transform.localRotation = Quaternion.identity;
        }
    }

    public override void StopAffector()
    {
        base.StopAffector();

        StopBurningEffect();
    }
    
    void StopBurningEffect()
    {
        if (_burningEffectObject != null)
        {
            _burningEffectObject.transform.parent = null;

            EffectsRoot.ReleaseSFXEffect("fire_human_hit", _burningEffectObject);
        }
        _burningEffectObject = null;
    }

    /// <summary>
    /// Остановить эффект горения
    /// </summary>
    public void StopBurning()
    {
        StopAffector();
    }

    /// <summary>
    /// Отображение эффекта горения
    /// </summary>
    public override void Update()
    {
        // A zero frame time, as when the time scale is 0, freezes the countdown and the damage.
        if (Time.deltaTime <= 0f)
        {
            return;
        }

        if (IsAffectorPlay())
        {
            HUD_Controller hud = HUD_Controller.Instance;
            hud.EnemiesHealthBars.ShowEnemyHealthBar(hud, aiBehaviour);
            if (_currentBurningTime > 0f)
            {
                _currentBurningTime -= Time.deltaTime;
                // Damage is per second, spread across frames: selfDamage 50 at deltaTime 0.02
                // gives 1 per tick, about 50 per second.
                _hitDescriptor.damage = _launchParameters.selfDamage * Time.deltaTime;
                _parentTransform.SendMessageUpwards("OnHit", _hitDescriptor, SendMessageOptions.DontRequireReceiver);

                UpdatePlague();
            }
            else
            {
                StopBurning();
            }
        }
        else 
        {
            if (_burningEffectObject != null)
            {
                bool hasActiveParticle = false;
                // The effect object is destroyed only once none of its child particle systems is
                // still alive.
                ParticleSystem[] particleSystems =_burningEffectObject.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem ps in particleSystems)
                {
                    if (ps.IsAlive())
                    {
                        hasActiveParticle = true;
                    }
                }
                if (!hasActiveParticle)
                {
                    UnityEngine.Object.Destroy(_burningEffectObject);
                    _burningEffectObject = null;
                }

            }
        }
    }

    void UpdatePlague()
    {
        // The roll is per frame, so plagueChance 0.5 at 0.02 s gives a 1% chance that frame.
        if (UnityEngine.Random.value < _launchParameters.plagueChance * Time.deltaTime)
        {
            Collider[] hitColliders = Physics.OverlapSphere(_parentTransform.position, _launchParameters.aoe);

            foreach (Collider hitCollider in hitColliders)
            {
                AIHumanBehaviour_Wrapper aibehaviour = hitCollider.gameObject.GetComponentInParent<AIHumanBehaviour_Wrapper>();
                // Candidates must be body colliders of living, non-ally characters that are not
                // already burning.
                if (aibehaviour == null || aibehaviour.Model == null || !aibehaviour.Model.IsBodyCollider(hitCollider.gameObject))
                {
                    continue;
                }

                if (aibehaviour.HasAffector(AffectorType.BURNING) || !aibehaviour.IsAlive)
                {
                    continue;
                }

                if (aibehaviour.Ally)
                {
                    continue;
                }
            }
        }
    }
}
