/*
 * Homing projectile. Shoot places it at the source facing the gun angle and starts the clock.
 * Update then flies it straight for 7 units before steering toward a fixed point or a moving
 * transform, with a turn rate that grows after the first second. Within 5 units it snaps to the
 * target. Both arrival and the 3 second lifetime end the flight and call the done callback with
 * the stored target player.
 */
using UnityEngine;
public class Bullet : Fish
{
    
    public Transform myTransform;

    public const float DAMAGE = 0.01f;
    public const float FIREY_DAMAGE = 0.02f;

    private const float MAX_LIFE_TIME = 3;


    public float speed;

    public float rotationSpeed;

    public float maxRotationSpeed;

    private float startDistance;

    private bool isShooting;

    private float angle;

    /// <summary>
    /// Setting the angle rotates the transform about z, so local right, the flight direction,
    /// points along that angle in degrees.
    /// </summary>
    public float Angle
    {
        protected set
        {
            angle = value;
            myTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        get
        {
            return angle;
        }
    }

    PlayerMovementBase target;

    Vector3 destPos;
    Transform destTransform;
    Vector3 sourcePos;
    bool isTransform;
    System.Action<Bullet, PlayerMovementBase> doneShootMethod;
    public void Shoot(Vector3 sourcePos, Vector3 destPos, float gunRotation, PlayerMovementBase targetPlayer, System.Action<Bullet, PlayerMovementBase> _doneMethod = null)
    {
        isTransform = false;
        target = targetPlayer;

        // Both points take the bullet's own z so that flight and distance checks stay in the
        // plane.
        sourcePos.z = destPos.z = myTransform.position.z;
        this.sourcePos = sourcePos;
        this.destPos = destPos;
        doneShootMethod = _doneMethod;

        Vector3 distanceV = destPos - sourcePos;

        duration = distanceV.magnitude / speed;

        Angle = gunRotation;

        // The first 7 world units are flown straight along the gun angle before homing begins.
        startDistance = 7;

        myTransform.position = sourcePos;

        myGameObject.SetActive(true);
        // Launch time, used by the lifetime check and the turn-rate ramp.
        time = Time.time;
        IsPhysicsOn = false;
        isMoving = false;

        isShooting = true;
    }

    /// <summary>
    /// Transform overload: the target position is read every frame through GetDestinationPos, so
    /// the bullet follows a moving target.
    /// </summary>
    public void Shoot(Vector3 sourcePos, Transform destPos, float gunRotation, PlayerMovementBase targetPlayer, System.Action<Bullet, PlayerMovementBase> _doneMethod = null)
    {
        isTransform = true;
        target = targetPlayer;


        sourcePos.z = myTransform.position.z;
        this.sourcePos = sourcePos;
        destTransform = destPos;

        doneShootMethod = _doneMethod;
        
        Angle = gunRotation;

        startDistance = 7;
        myTransform.position = sourcePos;

        myGameObject.SetActive(true);
        time = Time.time;
        IsPhysicsOn = false;
        isMoving = false;
        isShooting = true;
    }


    bool isFirey;
    public bool IsFirey
    {
        get
        {
            return isFirey;
        }
        set
        {
            isFirey = value;
        }
    }
    float duration;
    float time;

    bool IsPhysicsOn;


    bool isMoving;
    // Update is called once per frame
    void Update()
    {
        if (isShooting)
        {

            float elapsed = (Time.time - time);
            // After 3 seconds the bullet hides and reports done even if it has not arrived.
            if (elapsed >= MAX_LIFE_TIME)
            {
                myGameObject.SetActive(false);
                if (doneShootMethod != null)
                {
                    doneShootMethod(this, target);
                }
                return;
            }
            
            if (startDistance >= 0)
            {
                // Translate works in local space, so the bullet moves along its facing. With speed
                // 20 and a frame of 0.02 s it covers 0.4 units per frame, so the 7-unit launch
                // takes about 18 frames.
                Vector3 t = Vector3.right * speed * Time.deltaTime;
                myTransform.Translate(t);
                startDistance -= t.magnitude ;
            }
            else
            {
                float ms = rotationSpeed;
                // The turn rate is rotationSpeed for the first second, then rises toward
                // maxRotationSpeed between 1 and 2 seconds. For example, at 1.5 s it is halfway.
                // Lerp clamps it at the maximum after that.
                if(elapsed > 1)
                {
                    ms = Mathf.Lerp(rotationSpeed, maxRotationSpeed, elapsed - 1);

                 }
                Vector3 distance = GetDestinationPos() - myTransform.position;
                // Dropping z keeps the arrival test planar.
                distance.z = 0;
                var dis = distance.magnitude;
                if (dis > 5)
                {
                    var rot = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
                    // The steer is MathHelper's degree difference between the current angle and
                    // the bearing to the target. It is scaled by the turn rate and frame time so
                    // turning is frame-rate independent.
                    var steer = MathHelper.GetNearestDegreeDiffrence(Angle, rot);
                    var turn = steer * (ms) *  Time.deltaTime;
                    Angle += turn;
                    myTransform.Translate(Vector3.right * speed * Time.deltaTime);

                }
                else
                {

                    // Inside 5 units the bullet snaps exactly onto the destination before
                    // deactivating and reporting.
                    myTransform.position = GetDestinationPos();
                    Deactivate();
                    isShooting = false;

                    if (doneShootMethod != null)
                    {
                        doneShootMethod(this, target);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Transform targets are aimed 5 units above the transform's position.
    /// </summary>
    public Vector3 GetDestinationPos()
    {
        if (isTransform)
            return destTransform.position + new Vector3(0, 5, 0);
        
        return destPos;
    }
}
