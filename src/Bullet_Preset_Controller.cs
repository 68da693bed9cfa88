/*
 * Drives a bullet shot with a follow camera and global slow motion. Awake stores the distance to
 * whatever lies ahead, and Update compares each new raycast against that distance to speed time
 * up, slow it down and swing the camera near impact. A collision stops the bullet and detaches the
 * camera, and a coroutine later restores normal time and destroys both.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Preset_Controller : MonoBehaviour {

    public GameObject[] Extras;
    public GameObject Cam;
    public GameObject ChildBullet;
    public GameObject Explosion;
    public bool StartCam;
    public bool Rush;
    public bool CamCheck = true;
    public bool StopMovement = true;
    float Distance;
    int Hit_Effect;
    RaycastHit Hit;

    // Use this for initialization
    void Awake()
    {
        // The ray follows world forward, and its first hit distance becomes the reference for
        // every threshold in Update.
        if (Physics.Raycast(transform.position, Vector3.forward, out Hit))
        {
            Distance = Hit.distance;

            // Only targets at least 40 units away get the slow-motion camera; nearer ones turn the
            // camera off.
            if (Distance >= 40f)
                StartCam = true;
            else
                Cam.SetActive(false);
        }
        else
        {
            // With nothing ahead, the bullet removes itself after 5 seconds of scaled time.
            Cam.SetActive(false);
            Destroy(gameObject, 5f);
        }
    }

    void Start()
    {
        if (StartCam)
            Time.timeScale = 0.05f;

        StartCoroutine(Bullet_Rush());

        Hit_Effect = Random.Range(0, 3);
    }

    IEnumerator Bullet_Rush()
    {
        // WaitForSeconds counts scaled time, so at a timeScale of 0.05 this takes about 2 real
        // seconds.
        yield return new WaitForSeconds(0.1f);
        Rush = true;
    }

    // Update is called once per frame
    void Update()
    {
        
        if (Physics.Raycast(transform.position, Vector3.forward, out Hit))
        {
            // && binds tighter than ||, so this reads as (inside the band) || Rush. The band runs
            // from D - D/1.325 up to 0.9·D; for D = 100 that is about 24.5 to 90 units.
            if (Hit.distance < (Distance - (Distance / 10)) && Hit.distance > (Distance - (Distance / 1.325f)) || Rush) 
            {

                if (Time.timeScale < 1)
                    Time.timeScale += 0.025f;
                
                // Once inside the inner edge, Rush is cleared, so the next frame falls through to
                // the close-up branch.
                if (Hit.distance < (Distance - (Distance / 1.325f)))
                    Rush = false;
                    
                Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
            }
            else if (Hit.distance < (Distance - (Distance / 1.325f)))
            {
                // Time is reduced only while it is above 0.075, so it settles just above 0.02.
                if(StopMovement)
                    if (Time.timeScale > 0.075f)
                        Time.timeScale -= 0.055f;

                Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
                Cam.transform.LookAt(Hit.collider.gameObject.transform.position);
                Cam.transform.Translate(Vector3.back * 7.5f * Time.deltaTime);

                if (StopMovement)
                {
                    // Hit_Effect picks one of three drift directions, fixed for the bullet's life
                    // by Start.
                    switch (Hit_Effect)
                    {
                        case 0:
                            Cam.transform.Translate(Vector3.left * 5f * Time.deltaTime);
                            break;
                        case 1:
                            Cam.transform.Translate(Vector3.right * 5f * Time.deltaTime);
                            break;
                        case 2:
                            Cam.transform.Translate(Vector3.up * 5f * Time.deltaTime);
                            break;
                    }
                }
            }
        }

        if (StopMovement)
        {
            // The bullet moves 50 units per scaled second along its local forward, while the child
            // spin is per frame and ignores time scale.
            transform.Translate(Vector3.forward * Time.deltaTime * 50);
            ChildBullet.transform.Rotate(0, 0, -25f);
        }
    }


    //bullet ve cam destroy
    public IEnumerator DestroyBullet()
    {
        yield return new WaitForSeconds(4f);
        Time.timeScale = 1;
        Destroy(gameObject);
        Destroy(Cam);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Disabling the collider keeps further contacts from re-running this handler.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        Explosion.SetActive(true);
        ChildBullet.GetComponent<MeshRenderer>().enabled = false;
        StopMovement = false;
        // Detaching the camera lets it outlive the bullet's destruction, which is why
        // DestroyBullet destroys it separately.
        Cam.transform.parent = null;
        StartCoroutine(DestroyBullet());
        for (int i = 0; i <= Extras.Length-1; i++)
        {
            Extras[i].SetActive(false);
        }
        Time.timeScale = 0.5f;
       

    }
}
