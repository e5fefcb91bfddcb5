/*
 * Once the child health UI is destroyed, removes this enemy three seconds later, raising a shared
 * static flag for punching bags.
 */
using UnityEngine;

public class EnemyDestroy : MonoBehaviour {

    GameObject healthUI;
    bool isDestroying;
    public static bool BagDestroyed;
    public bool isPunchingBag; 

	// Use this for initialization
	void Start () {

        healthUI = transform.FindChild("enemyHealthUI").gameObject;
        print("ispunching " + isPunchingBag);
	}
	
	// Update is called once per frame
	void Update () {
        if (!isDestroying && healthUI == null)
            {
                // Set once so Destroy is scheduled on the first frame only.
                isDestroying = true;
                if (isPunchingBag)
                {
                BagDestroyed = true;
                print("worked bag");
                }
            Destroy(gameObject, 3f);
            }
        }
	}
