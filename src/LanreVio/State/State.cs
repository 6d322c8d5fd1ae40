using UnityEngine;

namespace LanreVio.State
{
    /// <summary>
    /// A state of an owner's state machine
    /// </summary>
    public abstract class State<T>
    {
        #region Variables
        private T owner;
        #endregion

        #region Properties
        protected T Owner { get { return owner; } }
        #endregion

        #region Methods
        public State(T owner)
        {
            this.owner = owner;
        }

        public abstract void EnterState();

        public abstract void UpdateState();

        public abstract void ExitState();

        public abstract void OnCollisionEnter2D(Collision2D collision);

        public abstract void OnCollisionStay2D(Collision2D collision);

        public abstract void OnTriggerEnter2D(Collider2D collision);

        public abstract void OnTriggerStay2D(Collider2D collision);
        #endregion
    }
}
