/*
 * Moves an air-strike projectile straight along its forward axis each frame and uses a look-ahead
 * raycast to deliver an explosive OnHit descriptor to whatever it strikes. Fire stores the launch
 * parameters, starts the lifetime countdown and requests a trail. Update then advances the bullet,
 * probes ahead, and either hits or ages it. DestroyBullet releases the trail and kills the
 * projectile on a hit or when it expires. Fire has to run before the first Update, because the
 * raycast reads its layer mask from the stored parameters.
 */
using UnityEngine;

/*
 * Класс осигуряващ налитане и хвърчене на куршуми от въздушни срелби
 */
public class AirStrikeBullet : BulletBase
{
    public GameObject Explosion;
    public float SpeedBullet = 150f;
    public float LengthTrace = 20f;
    
    BulletTrail _trail;    
    ProjectileLaunchParameters _launchParameters;
    
        
    public void Fire(ProjectileLaunchParameters launchParameters)
    {
        _launchParameters = launchParameters;

        // The countdown restarts from the public TimeLife (2 s by default) on every Fire, so a
        // reused bullet gets a full lifetime again.
        _timeLife = TimeLife;
        var request = new BulletTrailFactory.BulletTrailRequest();                                     
        request.Name = this.BulletTrail;
        request.StartPoint = transform.position;
        request.EndPoint = transform.position + transform.forward;
        request.MiddlePoint = transform.position + transform.forward / 2;
        request.Tag = launchParameters.Tag;
        _trail = BulletTrailFactory.Create(request);                 
    }
    void Update ()
    {
        float dist = SpeedBullet * Time.deltaTime;
        transform.position += transform.forward * dist;

        RaycastHit hit;
        var ray = new Ray(transform.position, transform.forward);
        if (Physics.Raycast(ray, out hit, LengthTrace, _launchParameters.LayerMask))
        {
            // This is the look-ahead gap from the already-moved bullet to the hit point, not the
            // distance flown. With speed 150 and a 20-unit ray, a target is struck while still up
            // to 20 units ahead.
            float distance = (hit.point - ray.origin).magnitude;
            var hitDescriptor = new HitDescriptor();
            hitDescriptor.colliders = new Collider[] { hit.collider };
            hitDescriptor.normal = hit.normal;
            hitDescriptor.damage = _launchParameters.GetDamage(distance)*_launchParameters.GetDamageMultiplier();
            hitDescriptor.position = hit.point;
            hitDescriptor.sourcePosition = transform.position;
            hitDescriptor.explosion = true;
            hitDescriptor.tag = _launchParameters.Tag;
            hit.transform.SendMessageUpwards("OnHit", hitDescriptor, SendMessageOptions.DontRequireReceiver);
            
            // The secondary explosion spawns when the struck collider belongs to an AIBehaviour.
            if (Explosion != null && hit.collider.GetComponentInParent<AIBehaviour>() != null)
            {
                StrikeBulletFactory.SpawnStrikeBullet(Explosion, hit.point);
            }

            DestroyBullet();
            return;
        }

        // This is reached only on frames with no hit, because a hit returns before the bullet
        // ages.
        _timeLife -= Time.deltaTime;
        if (_timeLife < 0f)
        {
            DestroyBullet();
        }
    }
    
    void DestroyBullet()
    {
        if (_trail != null)
        {
            BulletTrailFactory.Destroy(_trail);
            
        }
        Kill();
    }
}
