using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
  public float healthRestore = 15f;
  public float satietyRestore = 15f;
  public float size = 3.5f;
  public Transform grabPosition;
  public bool infinite;
  public float progress;
  public Action<Food> Destroyed;
  public bool isSpecial;
  public bool needToDestroyParent;
  public bool isBag;
  public List<Collider> colliders;

  public static Food Check(GameObject target)
  {
    if ((UnityEngine.Object) target == (UnityEngine.Object) null)
      return (Food) null;
    Food component = target.GetComponent<Food>();
    if ((UnityEngine.Object) component == (UnityEngine.Object) null)
      component = target.GetComponentInParent<Food>();
    return component;
  }

  private void Awake()
  {
    // A zero size is replaced by the summed diagonals of all child renderer bounds.
    if ((double) this.size == 0.0)
    {
      foreach (Renderer componentsInChild in this.GetComponentsInChildren<Renderer>())
        this.size += componentsInChild.bounds.size.magnitude;
    }
    this.colliders = new List<Collider>((IEnumerable<Collider>) this.GetComponentsInChildren<Collider>());
    for (int index = 0; index < this.colliders.Count; ++index)
    {
      // Triggers are dropped only while more than one collider remains, so a lone trigger collider
      // is kept.
      if (this.colliders[index].isTrigger && this.colliders.Count > 1)
      {
        this.colliders.RemoveAt(index);
        --index;
      }
    }
  }

  public float Eat(EatAbility target, float damage)
  {
    // Returns the clamped progress gained: at 0.8 with damage 0.5, progress becomes 1.3 and 0.2 is
    // returned.
    float num1 = (double) this.progress >= 1.0 ? 1f : this.progress;
    if ((double) this.progress < 1.0)
    {
      this.progress += damage;
      if ((double) this.progress >= 1.0)
      {
        target.Ate(this);
        if (!this.infinite)
        {
          // Destroy is deferred to the end of the frame, so this component and its parent link
          // still work below.
          UnityEngine.Object.Destroy((UnityEngine.Object) this);
          Animal component1 = this.GetComponent<Animal>();
          if ((UnityEngine.Object) component1 != (UnityEngine.Object) null)
          {
            component1.enabled = false;
            DestroyManager.Destroy(component1.gameObject, 0.0f, false);
          }
          else
            UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
          if (this.needToDestroyParent)
          {
            // This object is still a child here, so a count of one means the parent would be left
            // empty.
            if (this.transform.parent.childCount == 1)
              DestroyManager.Destroy(this.transform.parent.gameObject, 0.0f, false);
          }
          else
            this.transform.SetParent((Transform) null);
        }
        else
          this.progress = 0.0f;
      }
    }
    float num2 = (double) this.progress >= 1.0 ? 1f : this.progress;
    return num2 - num1;
  }

  public void SetTrigger(bool isTrigger)
  {
    foreach (Collider collider in this.colliders)
      collider.isTrigger = isTrigger;
  }

  private void OnDestroy()
  {
    if (this.Destroyed == null)
      return;
    this.Destroyed(this);
  }
}
