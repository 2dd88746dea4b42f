/*
 * Shared base for bullet projectiles. It holds the trail name and lifetime, and builds a trail
 * between two points while reporting back how long that trail takes to fly.
 */
using UnityEngine;

public abstract class BulletBase : Projectile
{
    public string BulletTrail;
    public float TimeLife = 2f;

    protected float _timeLife = 1f;

    protected void CreateBulletTrail(Vector3 start, Vector3 end, float flyLength,
        ProjectileLaunchParameters launchParams, ref float timeFly)
    {                
        var request = new BulletTrailFactory.BulletTrailRequest()
        {
            Name = this.BulletTrail,
            StartPoint = start,
            EndPoint = end,
            MiddlePoint = (start+end)/2,
            Tag = launchParams.Tag
        };
        
        BulletFlyingTrail t = BulletTrailFactory.Create(request) as BulletFlyingTrail;

        if (t != null && t.Speed > 0f)
        {
            // Flight time is the length divided by the trail speed; for example, 30 units at speed
            // 300 gives 0.1 s. Without a flying trail or a positive speed, timeFly keeps the
            // caller's value.
            timeFly = flyLength / t.Speed;            
            t.TimeFly = timeFly;
        }

        if (t != null && launchParams.GetOverpowered())
        {
            t.ShowOverpowered();
        }
    }
}
