using UnityEngine;

namespace LanreVio.State
{
    /// <summary>
    /// The player waits for a flick, aims along it and dashes on release
    /// </summary>
    public class ReadyState : State<Player>
    {
        #region Variables
        /// <summary>
        /// Aims no longer than this (in world units) are ignored.
        /// </summary>
        private float deadZone = 0.5f;
        private bool isPressed = false;
        private Vector3 pressPoint;
        private Vector2 aimVector = Vector2.zero;
        #endregion

        #region Properties
        public Vector2 AimVector { get { return aimVector; } }
        public float DeadZone { get { return deadZone; } }
        #endregion

        #region Methods
        public ReadyState(Player owner) : base(owner) { }

        public override void EnterState()
        {
            // The options may have changed the control scheme since the last dash
            Owner.GetControls = (Controls)PlayerPrefs.GetInt("ControlScheme", 0);
        }

        public override void UpdateState()
        {
            if (!Owner.HasInput)
                return;

            // Store the pointer where the press starts
            if (Input.GetMouseButtonDown(0))
            {
                isPressed = true;
                pressPoint = Input.mousePosition;
            }

            if (isPressed && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
            {
                // Both points go through the camera this frame, so a moving camera does not bend
                // the aim.
                aimVector = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Camera.main.ScreenToWorldPoint(pressPoint);
                if (Owner.GetControls == Controls.Slingshot)
                    aimVector = -aimVector;

                bool isAiming = aimVector.magnitude > deadZone;
                ShowAimLine(isAiming);

                if (Input.GetMouseButtonUp(0))
                {
                    isPressed = false;

                    if (isAiming)
                    {
                        Owner.Direction = AssistAim(aimVector.normalized);
                        Owner.StateMachine.ChangeState(Owner.Dash);
                    }
                    else
                    {
                        aimVector = Vector2.zero;
                    }
                }
            }
        }

        public override void ExitState()
        {
            isPressed = false;
            aimVector = Vector2.zero;
            ShowAimLine(false);
        }

        /// <summary>
        /// Shows or hides the aim line, laid along the aim up to the dash distance.
        /// </summary>
        private void ShowAimLine(bool show)
        {
            Owner.AimLine.enabled = show;
            Owner.AimLineEnd.enabled = show;

            if (show)
            {
                Vector3 reach = (Vector3)(aimVector.normalized * Owner.Distance);
                Owner.AimLine.transform.position = Owner.transform.position + reach / 2;
                Owner.AimLineEnd.transform.position = Owner.transform.position + reach;
            }
        }

        /// <summary>
        /// Turns the aim onto the living enemy within the dash distance whose bearing lies within
        /// the forgiveness angle, the nearest in angle; otherwise keeps the aim.
        /// </summary>
        private Vector2 AssistAim(Vector2 aim)
        {
            Vector2 direction = aim;
            float bestAngle = Owner.ForgivenessAngle;

            foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>())
            {
                if (enemy.StateMachine.CurrentState == enemy.Death)
                    continue;

                Vector2 toEnemy = enemy.transform.position - Owner.transform.position;
                float angle = Vector2.Angle(aim, toEnemy);
                if (toEnemy.magnitude <= Owner.Distance && angle <= bestAngle)
                {
                    bestAngle = angle;
                    direction = toEnemy.normalized;
                }
            }

            return direction;
        }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnCollisionStay2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision) { }

        public override void OnTriggerStay2D(Collider2D collision) { }
        #endregion
    }
}
