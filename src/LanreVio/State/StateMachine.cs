using UnityEngine;

namespace LanreVio.State
{
    /// <summary>
    /// Runs the current state of an owner and hands it the physics messages
    /// </summary>
    public class StateMachine<T>
    {
        #region Variables
        private T owner;
        private State<T> currentState;
        #endregion

        #region Properties
        public State<T> CurrentState { get { return currentState; } }
        #endregion

        #region Methods
        public StateMachine(T owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Exits the current state, then enters the new one, even when it is the same state.
        /// </summary>
        /// <param name="newState">State to enter</param>
        public void ChangeState(State<T> newState)
        {
            if (currentState != null)
                currentState.ExitState();

            currentState = newState;
            currentState.EnterState();
        }

        public void Update()
        {
            if (currentState != null)
                currentState.UpdateState();
        }

        public void OnCollisionEnter2D(Collision2D collision)
        {
            if (currentState != null)
                currentState.OnCollisionEnter2D(collision);
        }

        public void OnCollisionStay2D(Collision2D collision)
        {
            if (currentState != null)
                currentState.OnCollisionStay2D(collision);
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (currentState != null)
                currentState.OnTriggerEnter2D(collision);
        }

        public void OnTriggerStay2D(Collider2D collision)
        {
            if (currentState != null)
                currentState.OnTriggerStay2D(collision);
        }
        #endregion
    }
}
