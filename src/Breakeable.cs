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
    // Damage applies only while health is positive; once broken, later hits only push the existing
    // body.
    if ((double) this.health > 0.0)
    {
      this.health -= damage;
      if ((double) this.health <= 0.0)
      {
        if ((UnityEngine.Object) this.rb == (UnityEngine.Object) null)
        {
          this.rb = this.gameObject.AddComponent<Rigidbody>();
          this.rb.mass = this.mass;
        }
        this.rb.constraints = RigidbodyConstraints.None;
        // Uses the mass field, not the body's: force 500, multiplier 1 and mass 100 give a speed
        // of 5.
        this.rb.velocity = force * this.breakForceMultiplier / this.mass;
        UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject, 60f);
      }
    }
    else
    {
      if (!((UnityEngine.Object) this.rb != (UnityEngine.Object) null))
        return;
      this.rb.velocity = force * this.breakForceMultiplier / this.mass;
    }
  }
}
