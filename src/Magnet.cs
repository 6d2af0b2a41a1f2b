/*
 * Pulls the ball toward this object with a steady force on every physics step while the ball is
 * inside its trigger during play, and stops the ball by making it kinematic if it collides while
 * pulled.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class Magnet : LifeCycleAttacher, IFixedUpdateEvents
{
    [ReadOnly]
    public bool Activated;
    public float Force = 10f;
    
    public virtual void OnFixedUpdate_Update()
    {
        // Leaving the playing state turns the pull off, and it stays off until the ball enters the
        // trigger again.
        if (GameManager.GameState != eGameState.Playing)
        {
            Activated = false;
        }

        if (Activated)
        {
            // The direction is normalized, so the force is always Force in size, whatever the
            // distance.
            GameManager.Refs.Ball.RigidBody.AddForce((transform.position - GameManager.Refs.Ball.transform.position).normalized * Force);
        }
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == eTags.Ball.ToString())
        {
            Activated = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == eTags.Ball.ToString())
        {
            Activated = false;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == eTags.Ball.ToString())
        {
            // The ball freezes only if the pull was on at contact.
            if (Activated)
            {
                GameManager.Refs.Ball.RigidBody.isKinematic = true;
            }
            Activated = false;
        }
    }
}
