using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Скрипт к двери, который открывает дверь когда коллайдер задевает игрок
/// </summary>
public class SimpleDoor : MonoBehaviour
{
    /// <summary>
    /// Направление вращения двери
    /// </summary>
    public Vector3 rotationVector = Vector3.up;

    /// <summary>
    /// Скорость вращения
    /// </summary>
    public float openSpeed = .1f;

    /// <summary>
    /// Угол до скольки градусов дверь повернется
    /// </summary>
    public float openAngle = 90f;

    /// <summary>
    /// Closed pose; both open directions and closing are measured from it.
    /// </summary>
    private Vector3 originRotation;

    // Список, которые задевают коллайдер
    private List<GameObject> innerObjects = new List<GameObject>();

    /// <summary>
    /// True while at least one object is inside the trigger.
    /// </summary>
    private bool active;

    private Coroutine coroutine;

    private void Awake()
    {
        this.originRotation = transform.localEulerAngles;
    }

    private void OnTriggerEnter(Collider other)
    {
        // добавление в список
        if (!innerObjects.Contains(other.gameObject))
            innerObjects.Add(other.gameObject);

        this.UpdateState();
    }

    private void OnTriggerExit(Collider other)
    {
        // удаление из списка
        innerObjects.Remove(other.gameObject);
        this.UpdateState();
    }

    /// <summary>
    /// Метод, который обновляет состояние двери
    /// </summary>
    void UpdateState()
    {
        // A coroutine is restarted only on an empty/occupied change, not on every enter or exit.
        bool prevActive = active;

        active = innerObjects.Count > 0;

        // если состояние поменялось
        if (prevActive != active)
        {
            // Stops any swing in progress so two coroutines never fight over the rotation.
            if (coroutine != null)
                StopCoroutine(this.coroutine);

            float openDir = 0;

            // если что-то находится в коллайдере, то нужно открыть дверь
            if (active)
            {
                // Opens away from the first object to enter: a positive local z swings by
                // +openAngle, otherwise by -openAngle.
                Vector3 pos = transform.InverseTransformPoint(innerObjects[0].transform.position);
                openDir = pos.z > 0 ? 1 : -1;
            }

            // With direction 0 the target is the original rotation, so this closes the door.
            coroutine = StartCoroutine(this.MoveCoroutine(openDir));
        }
    }

    IEnumerator MoveCoroutine(float direction)
    {
        // For example, rotationVector up, openAngle 90 and direction -1 gives origin yaw minus 90
        // degrees.
        Quaternion targetRotation = Quaternion.Euler(this.originRotation + direction * rotationVector * openAngle);
        Quaternion initialRotation = transform.localRotation;

        // Время поворота зависит от угла, на который нужно повернуться
        float speed = Quaternion.Angle(initialRotation, targetRotation) * openSpeed;

        float progress = 0;

        // Slerp clamps t to 1, so once progress passes 1 the door holds its target while the loop
        // keeps running until 100.
        while (progress <= 100)
        {
            transform.localRotation = Quaternion.Slerp(initialRotation, targetRotation, progress);
            progress += speed * Time.deltaTime;
            yield return 0;
        }
    }
}
