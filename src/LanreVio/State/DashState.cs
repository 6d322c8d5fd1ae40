using UnityEngine;

namespace LanreVio.State
{
    /// <summary>
    /// The player dashes along its direction, killing what the hurt box passes through
    /// </summary>
    public class DashState : State<Player>
    {
        #region Variables
        private float punchAmount = 0.5f;
        private float punchDuration = 0.1f;
        private float travelled;
        private float currentSpeed;
        #endregion

        #region Methods
        public DashState(Player owner) : base(owner) { }

        public override void EnterState()
        {
            // The level clock runs from the first dash
            LevelManager.Ref.TimerEnabled = true;

            travelled = 0.0f;
            currentSpeed = Owner.Speed;
            Owner.Angle = Mathf.Atan2(Owner.Direction.y, Owner.Direction.x) * Mathf.Rad2Deg;

            Owner.AudioSource.PlayOneShot(Owner.DashSound);
            Owner.Animator.Play("aDash", -1);
            LanreVioCamera.CameraRef.Punch(Owner.Direction, punchAmount, punchDuration);
        }

        public override void UpdateState()
        {
            float step = Mathf.Min(currentSpeed * Time.deltaTime, Owner.Distance - travelled);
            currentSpeed -= Owner.Deacceleration * Time.deltaTime;

            // Stop at a wall ahead, a little off it
            RaycastHit2D hit = Physics2D.Raycast(Owner.transform.position, Owner.Direction, Mathf.Max(step, Owner.MinWallCheckLength), Owner.WallMask);
            if (hit)
            {
                Owner.HitPoint = hit.point;
                Owner.HitNormal = hit.normal;
                Owner.transform.position = hit.point + hit.normal * Owner.WallCheckOffset;
                travelled = Owner.Distance;
            }
            else
            {
                Owner.transform.position += (Vector3)(Owner.Direction * step);
                travelled += step;
            }

            HurtBox();

            // The dash is over once its distance is covered or its speed is spent
            if (travelled >= Owner.Distance || currentSpeed <= 0.0f)
                Owner.StateMachine.ChangeState(Owner.Ready);
        }

        /// <summary>
        /// Kills every living enemy whose body the hurt box overlaps and breaks every breakable.
        /// </summary>
        private void HurtBox()
        {
            Vector2 center = (Vector2)Owner.transform.position + Owner.Offset;

            foreach (Collider2D coll in Physics2D.OverlapBoxAll(center, Owner.Size, Owner.Angle, Owner.DashThrougMasK))
            {
                // Detection triggers are not bodies
                if (coll.isTrigger)
                    continue;

                Enemy enemy = coll.GetComponent<Enemy>();
                if (enemy && enemy.StateMachine.CurrentState != enemy.Death)
                {
                    enemy.StateMachine.ChangeState(enemy.Death);
                    Owner.AudioSource.PlayOneShot(Owner.HitSound);

                    if (enemy.KillTarget)
                        enemy.KillTarget.Neutralize();
                }

                Breakable breakable = coll.GetComponent<Breakable>();
                if (breakable)
                    breakable.Break();
            }
        }

        public override void ExitState() { }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnCollisionStay2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision) { }

        public override void OnTriggerStay2D(Collider2D collision) { }
        #endregion
    }
}
