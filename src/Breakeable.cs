/*
 * Lowers health by each hit and, once it reaches zero, frees the object as a physics body launched
 * by the hit, then destroys it after sixty seconds. Later hits move an already broken object only
 * if it has a Rigidbody.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Breakeable : MonoBehaviour
{
  public float mass = 100f;
  public float breakForceMultiplier = 1f;
  public float health = 1f;
  private int meshIndex;
  private Rigidbody rb;

  private void Awake()
  {
    this.rb = this.GetComponent<Rigidbody>();
  }

  public void Break(Vector3 force, float damage)
  {
    if (this.health > 0f)
    {
      this.health -= damage;
      if (this.health <= 0f)
      {
        if (this.rb == null)
        {
          this.rb = this.gameObject.AddComponent<Rigidbody>();
          this.rb.mass = this.mass;
        }
        this.rb.constraints = RigidbodyConstraints.None;
        // Velocity is the force times the multiplier, divided by the mass field rather than the
        // Rigidbody's mass: for example, force (0,0,200) with multiplier 1 and mass 100 gives
        // (0,0,2).
        this.rb.velocity = force * this.breakForceMultiplier / this.mass;
        Destroy(this.gameObject, 60f);
      }
    }
    else
    {
      if (this.rb == null)
        return;
      this.rb.velocity = force * this.breakForceMultiplier / this.mass;
    }
  }
}
