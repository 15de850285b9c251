/*
 * Each frame, finds the nearest object tagged "UsebleObject" and the nearest object tagged "Enemy"
 * within set radii, then places screen-space prompts above them. The usable-object pass also
 * writes Movement.currentLockMachine on the same GameObject. As a result, Movement can only act on
 * a LockMachine while that machine is the closest usable object in range. The enemy prompt shows
 * EnemyHealth.EnemyLevel and is hidden when that enemy's Death flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckInteractObject : MonoBehaviour
{
    public RectTransform KeyInfo;

    public GameObject RequiredLevelInfo;

    public Text RequiredLevel;

    public GameObject EnemyRequiredInfo;

    public Text EnemyRequiredLevel;

    /// <summary>
    /// Search radii in world units. The comparisons below use strict less-than, so an enemy exactly
    /// 5 units away, or a usable object exactly 2.5 away, is not picked.
    /// </summary>
    public float checkEnemyDistance = 5f;
    public float checkDistance = 2.5f;

    /// <summary>
    /// Heights along each target's own up axis at which the prompts are drawn.
    /// </summary>
    public float KeyOffset = 1.5f;
    public float EnemyInfoOffset = 2.5f;


    private Camera worldCamera;


    private Transform InterectObject;

    private Transform CurrentEnemy;

    private void Awake()
    {
        // Cached once, so prompts keep projecting through whichever camera was main at startup.
        worldCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Both passes query tags again every frame, so spawned or removed objects are picked up
        // without any registration.
        CheckObjects();
        CheckEnemy();
    }

    void CheckObjects()
    {
        GameObject[] usableObjects = GameObject.FindGameObjectsWithTag("UsebleObject");

        Transform Minimal = null;

        // Starting the minimum at the radius makes one loop both filter by range and find the
        // nearest. For objects at 3, 2 and 1.8, the 3 is rejected, 2 becomes the minimum, then 1.8
        // replaces it. On a tie, the first object found wins.
        float minDistance = checkDistance;
        Vector3 currentPosition = transform.position;

        foreach(GameObject go in usableObjects)
        {
            float distance = Vector3.Distance(currentPosition, go.transform.position);

            if(distance < minDistance)
            {
                minDistance = distance;
                Minimal = go.transform;
            }
        }
        InterectObject = Minimal;

        if(InterectObject != null)
        {
            // Screen-pixel position shared by the key prompt and the required-level prompt.
            Vector3 displayPosition = worldCamera.WorldToScreenPoint(InterectObject.position + (InterectObject.up * KeyOffset));
            KeyInfo.gameObject.SetActive(true);
            KeyInfo.position = displayPosition;

            RequiredLevelInfo.transform.position = displayPosition;

            // Only a LockMachine hands itself to Movement and shows its RequiredLevel. Any other
            // usable object clears the reference, so a machine that is no longer nearest cannot
            // still be used.
            if(InterectObject.GetComponent<LockMachine>() != null)
            {

                GetComponent<Movement>().currentLockMachine = InterectObject.GetComponent<LockMachine>();
                RequiredLevelInfo.SetActive(true);
                RequiredLevel.text = InterectObject.GetComponent<LockMachine>().RequiredLevel.ToString();
            }
            else
            {
                GetComponent<Movement>().currentLockMachine = null;
                RequiredLevelInfo.SetActive(false);
            }
        }
        else
        {
            KeyInfo.gameObject.SetActive(false);

            RequiredLevelInfo.SetActive(false);

            GetComponent<Movement>().currentLockMachine = null;
        }
    }

    void CheckEnemy()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        Transform Minimal = null;

        // Same range-filtered nearest search as for usable objects, with the enemy radius.
        float minDistance = checkEnemyDistance;
        Vector3 currentPosition = transform.position;

        foreach (GameObject go in enemies)
        {
            float distance = Vector3.Distance(currentPosition, go.transform.position);

            if (distance < minDistance)
            {
                minDistance = distance;
                Minimal = go.transform;
            }
        }

        CurrentEnemy = Minimal;

        if(CurrentEnemy != null)
        {
            // The enemy prompt sits EnemyInfoOffset along the enemy's own up axis.
            Vector3 displayPosition = worldCamera.WorldToScreenPoint(CurrentEnemy.position + (CurrentEnemy.up * EnemyInfoOffset));

            // Death is checked after the nearest enemy is chosen. A dead enemy that is closest
            // therefore hides the prompt, even when a living enemy is also in range.
            if (!CurrentEnemy.GetComponent<EnemyHealth>().Death)
            {
                EnemyRequiredInfo.gameObject.SetActive(true);
                EnemyRequiredInfo.transform.position = displayPosition;

                EnemyRequiredLevel.text = CurrentEnemy.GetComponent<EnemyHealth>().EnemyLevel.ToString();
            }
            else
            {
                EnemyRequiredInfo.gameObject.SetActive(false);
            }
        }
        else
        {
            EnemyRequiredInfo.gameObject.SetActive(false);
        }
    }
}
