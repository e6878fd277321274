/*
 * Keeps game states on a stack so that only the top one is active. Pushing exits the current top
 * before entering the new state. Popping exits the top, destroys its component unless it is
 * persistent, then re-enters the state underneath. Because OnEnterState switches the HUD and scene
 * each time, the revealed state swaps in its prefabs on every pop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixlaria
{
    public class PSGameStateManager : MonoBehaviour
    {
        public PSGameState defaultGameState;

        private Stack<PSGameState> _gameStates = new Stack<PSGameState>();

        // Use this for initialization
        void Start()
        {

        }

        public void PushDefaultGameState()
        {
            if ( defaultGameState != null )
            {
                PushGameState( defaultGameState );
            }
            else
            {
                Debug.LogWarning( "No default game state was defined!" );
            }
        }

        public T PushGameState<T>() where T : PSGameState
        {
            // Adds a fresh component of type T to this GameObject on every call, so pushing the
            // same type twice creates two instances.
            return PushGameState( gameObject.AddComponent<T>() ) as T;
        }

        public PSGameState PushGameState( PSGameState gameState )
        {
            if ( CurrentState() != null )
            {
                CurrentState().OnExitState();
            }

            _gameStates.Push( gameState );

            gameState.OnEnterState();

            return gameState;
        }

        public PSGameState PopGameState()
        {
            // Stack.Pop throws InvalidOperationException when no state has been pushed.
            PSGameState poppedGameState = _gameStates.Pop();

            poppedGameState.OnExitState();

            if ( !poppedGameState.isPersistent )
            {
                // Destroy removes only the component, at the end of the frame. A persistent state
                // stays attached and can be pushed again with its Setup already done.
                Destroy( poppedGameState );
            }

            PSGameState newState = CurrentState();
            if ( newState != null )
            {
                newState.OnEnterState();
            }
            return poppedGameState;
        }

        public PSGameState PopGameState( PSGameState state )
        {
            // Pops only when the given state is on top. Otherwise nothing changes and null is
            // returned.
            if ( CurrentState() == state )
            {
                return PopGameState();
            }

            return null;
        }

        public PSGameState CurrentState()
        {
            if ( _gameStates.Count > 0 )
            {
                return _gameStates.Peek();
            }
            return null;
        }
    }
}
