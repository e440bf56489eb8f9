/*
 * Advances a particle system by real elapsed time while Time.timeScale is zero.
 */
using UnityEngine;

// Simulates the particle system manually, allowing it to run on top of a paused game.
[ RequireComponent( typeof( ParticleSystem ) ) ]
public class UnpauseParticleSystem : MonoBehaviour 
{ 
    private float _timeAtLastFrame = 0; 
    private ParticleSystem _particleSystem = null; 
    private float _deltaTime;

    public void Awake ( ) 
    { 
        _timeAtLastFrame		= Time.realtimeSinceStartup; 
        _particleSystem			= this.gameObject.GetComponent<ParticleSystem>( ); 
    }

    public void Update ( ) 
    {     
        // Real time is sampled every frame, paused or not, so the first paused step covers one
        // frame instead of the whole time since the game was paused.
        _deltaTime				= Time.realtimeSinceStartup - _timeAtLastFrame; 
        _timeAtLastFrame		= Time.realtimeSinceStartup; 

        if ( Time.timeScale == 0 && _particleSystem.IsAlive() ) 
        { 
            // Steps by the real delta, without simulating child systems and without restarting.
            _particleSystem.Simulate( _deltaTime, false, false ); 
        } 
    }       
}
