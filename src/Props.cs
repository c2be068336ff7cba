/*
 * Knocks a prop loose when the player touches it. The prop gets a rubber physics material, gravity
 * and a random push, mostly toward negative x. After that, a dead prop moving slower than 1 loses
 * its physics and this script, and any prop falling below y -4 is destroyed.
 */
using UnityEngine;

public class Props : MonoBehaviour
{
    private GameObject go;
    public GameObject blood;
    private Collider col;

    private float myPitch;
    private string mySound;

    /// <summary>
    /// The fall check runs only on steps 1, 11, 21 and so on, not on every physics step.
    /// </summary>
    private int frames = 0;
    public Color bloodColor = new Color(1, 0, 0, 1);
    private BoxCollider rbCollider;
    private bool dead;

    public int myNumber;

    void Start()
    {
        rbCollider = transform.FindChild("Collider").gameObject.GetComponent<BoxCollider>();
    }

    void FixedUpdate()
    {
        frames++;
        if (frames % 10 == 1)
        {
            if (transform.position.y < -4) Destroy(gameObject);
        }
    }

    public void OnCollisionStay(Collision col)
    {
        if (!dead) return;
        // Only props already knocked loose can settle.
        if (rigidbody.velocity.magnitude < 1)
        {
            PutToSleep();
        }
    }

    public void ReceiveNumber(int num)
    {
    }

    public void OnTriggerEnter(Collider col)
    {
        // Unlike People, this does not check dead, so every new Player contact throws the prop
        // again.
        if (col.gameObject.CompareTag("Player"))
        {
            dead = true;
            // The rubber material makes the prop bounce as it falls.
            rbCollider.material = MaterialProvider.Instance.rubberMaterial;
            gameObject.rigidbody.isKinematic = false;
            gameObject.rigidbody.useGravity = true;
            gameObject.layer = 21;

            rbCollider.isTrigger = false;
            rbCollider.gameObject.layer = 21;

            transform.parent = null;
            rigidbody.constraints = RigidbodyConstraints.None;
            // The int ranges give x from -10 to -2, y from -5 to 4 and z from -2 to 1, so every
            // push has some negative x.
            Vector3 shotDir = new Vector3(UnityEngine.Random.RandomRange(-10, -1), UnityEngine.Random.RandomRange(-5, 5), UnityEngine.Random.RandomRange(-2, 2));
            rigidbody.AddForceAtPosition(shotDir * 1000,transform.position);
        }
    }


    /// <summary>
    /// Removes the Rigidbody and the BoxColliders on the prop and its direct children, then removes
    /// this script.
    /// </summary>
    void PutToSleep()
    {
        Destroy(gameObject.rigidbody);
        gameObject.isStatic = true;
        if (gameObject.GetComponent<BoxCollider>()) Destroy(gameObject.GetComponent<BoxCollider>());

        foreach (Transform child in transform)
        {
            col = child.gameObject.GetComponent<BoxCollider>();
            if (col) Destroy(col);
        }

        Destroy(this);
    }

    void SoundPlay(string[] mytypes, bool usePitch)
    {
        mySound = mytypes[UnityEngine.Random.RandomRange(1, mytypes.Length)];
        if (!usePitch) myPitch = 1;
        SoundManager.Instance.BeatPlay(mySound, 0, myPitch);
    }
}
