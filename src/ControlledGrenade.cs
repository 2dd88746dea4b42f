/*
 * Flies a grenade along a parabola from the launch start position to the end position at a fixed
 * ground speed, then spawns an explosion after a delay. BindTo parents it to a transform at a
 * fixed local pose. Fire detaches it, precomputes the curve coefficients and the flight time, and
 * samples 101 points for the editor gizmo. Update advances along the curve until the end and then
 * schedules BlowUp, which spawns the explosion through the projectile factory with the same launch
 * parameters and kills the grenade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ControlledGrenade : Projectile
{
    public float Damage = 1000.0f;
    public float DamageInCover = 1000.0f;
    public Explosion ExplosionObject;

    public float Range = 5.0f;
    public float BlastDelay = 3.0f;
    public float GroundSpeed = 10.0f;
    public float TrajectoryHeightAt1m = 1f;
    public float TrajectoryHeightAt100m = 7f;

    public Vector3 MagicPosition = new Vector3(-0.06570759f, 0.004082873f, 0.007211089f);
    public Vector3 MagicRotation = new Vector3(3.238266f, 348.5327f, 169.2699f);

    Vector3 _A;
    Vector3 _B;
    Vector3 _C;
    System.Collections.Generic.List<Vector3> _debugPoints;

    float _time = 0.0f;
    float _totalTime;
    bool _inFlight;
    SerializableProjectileLaunchParameters _launchParameters;

    public void BindTo(Transform parent)
    {
        transform.parent = parent;

        if (parent != null)
        {
            transform.localPosition = MagicPosition;
            transform.localRotation = Quaternion.Euler(MagicRotation);
        }
    }

    public void Fire(SerializableProjectileLaunchParameters launchParameters)
    {
        _launchParameters = launchParameters;

        var d = launchParameters.EndPosition - launchParameters.StartPosition;
        d.y = 0f;

        float distance = d.magnitude;
            
        // Mathf.Lerp clamps its factor, so distances under 1 use the 1 m height and distances over
        // 100 use the 100 m height. With the defaults, 50.5 units gives a factor of 0.5 and a
        // height of 4.
        float heightAtCurrentDistance = Mathf.Lerp(TrajectoryHeightAt1m, TrajectoryHeightAt100m, (distance - 1f) / (100f - 1f));
        
        var p0 = launchParameters.StartPosition;
        var p2 = launchParameters.EndPosition;
        var p1 = 0.5f * (p0 + p2) + heightAtCurrentDistance * Vector3.up;
        
        // These coefficients make the curve pass through p0 at t 0, p1 at t 0.5 and p2 at t 1, so
        // the computed height is the real rise above the chord midpoint.
        _A = 2 * (p0 + p2 - 2 * p1);
        _B = 4 * p1 - 3 * p0 - p2;
        _C = p0;
        
        _time = 0f;
        _inFlight = true;
        // Horizontal distance over speed; for example, 20 units at 10 gives 2 s. A zero distance
        // produces an infinite t on the first frame with positive deltaTime, which clamps to the
        // end point and finishes at once.
        _totalTime = distance / GroundSpeed;

        BindTo(null);

        _debugPoints = new List<Vector3>();
        for (int i = 0; i <= 100; i++)
        {
            float t = (i / 100f);
            _debugPoints.Add(GetPos(t));
        }
    }

    private Vector3 GetPos(float t)
    {
        t = Mathf.Clamp01(t);
        return t * t * _A + t * _B + _C;
    }

    private void Update()
    {
        if (_inFlight)
        {
            _time += Time.deltaTime;
            float t = (_time / _totalTime);
            transform.position = GetPos(t);

            // GetPos clamps t, so the grenade rests on the end point while the delayed BlowUp is
            // pending.
            if (t > 1f)
            {
                _inFlight = false;
                Invoke("BlowUp", BlastDelay);
            }
        }
    }

    public void BlowUp()
    {
        var position = transform.position;

        if (ExplosionObject != null)
        {
            var explosion = MainSingleton.ProjectileFactory.GetInstanceByPrefab(ExplosionObject, position, Quaternion.identity) as Explosion;
            if (explosion)
            {
                explosion.Fire(_launchParameters);
            }
        }

        Kill();
    }

    private void OnDrawGizmos()
    {
        if (_debugPoints != null)
        {
            Gizmos.color = Color.yellow;

            for (int i = 1; i < _debugPoints.Count; i++)
            {
                Gizmos.DrawLine(_debugPoints[i - 1], _debugPoints[i]);
            }
        }
    }
}
