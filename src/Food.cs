/*
 * Tracks how far an edible object has been eaten. Eat adds damage to progress, and when it reaches
 * 1 it notifies the eater through Ate. Infinite food then resets. Other food is removed, and a
 * parent is destroyed if this was its last child. OnDestroy raises Destroyed for listeners.
 */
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
    if (target == null)
      return null;
    Food food = target.GetComponent<Food>();
    if (food == null)
      food = target.GetComponentInParent<Food>();
    return food;
  }

  private void Awake()
  {
    // A size of zero becomes the sum of all child renderers' bounds diagonals.
    if (this.size == 0f)
    {
      foreach (Renderer renderer in this.GetComponentsInChildren<Renderer>())
        this.size += renderer.bounds.size.magnitude;
    }
    this.colliders = new List<Collider>(this.GetComponentsInChildren<Collider>());
    for (int index = 0; index < this.colliders.Count; ++index)
    {
      // Trigger colliders are dropped while more than one remains, and the index steps back so the
      // element shifted into this slot is not skipped.
      if (this.colliders[index].isTrigger && this.colliders.Count > 1)
      {
        this.colliders.RemoveAt(index);
        --index;
      }
    }
  }

  public float Eat(EatAbility target, float damage)
  {
    float progressBefore = this.progress >= 1f ? 1f : this.progress;
    if (this.progress < 1f)
    {
      this.progress += damage;
      if (this.progress >= 1f)
      {
        target.Ate(this);
        if (!this.infinite)
        {
          Destroy(this);
          Animal animal = this.GetComponent<Animal>();
          if (animal != null)
          {
            animal.enabled = false;
            DestroyManager.Destroy(animal.gameObject, 0.0f, false);
          }
          else
            Destroy(this.gameObject);
          if (this.needToDestroyParent)
          {
            // Destroy takes effect after the frame, so a child count of one means this object is
            // the parent's only child.
            if (this.transform.parent.childCount == 1)
              DestroyManager.Destroy(this.transform.parent.gameObject, 0.0f, false);
          }
          else
            this.transform.SetParent(null);
        }
        else
          this.progress = 0.0f;
      }
    }
    // Returns the progress gained by this call, capped at 1: for example, 0.8 plus damage 0.5 on
    // non-infinite food returns 0.2.
    return (this.progress >= 1f ? 1f : this.progress) - progressBefore;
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
