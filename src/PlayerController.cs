/*
 * Runs the player's car. It spawns the car chosen in PlayerPrefs and turns presses into the isDown
 * flag. Each physics step, it accelerates while the press is held and the car is grounded, brakes
 * otherwise, probes for ground, pitches the car while airborne, and ends the game once the car
 * drops below a height. GameManager.DoPlay starts the run by setting isDown and making the body
 * non-kinematic. A timed popup rewards perfect moves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    public ObjectPool coinPool;

    public PlayerView playerView;
    public bool isDown;

    public LayerMask groundMask;

    public Rigidbody groundRB;
    public Rigidbody nonGroundRB;
    public bool isGround;

    public GameObject destructionPrefab;

    public GameObject perfect;
    public Text perfectTextCount;

    public int perfectCount = 0;

    public string[] perfectString = new string[]
    {
        "PERFECT",
        "AWESOME",
        "COOL!!",
        "GREAT!"
    };

    private void Start()
    {
        SetPlayer();
        HidePerfect();
    }

    public void SetPlayer()
    {
        if (playerView != null)
        {
            Destroy(playerView.gameObject);
        }

        // With no saved choice, "char0" is stored first so the load below always has a name.
        if (!PlayerPrefs.HasKey(CONSTANT.CAR_PREFAB_KEY))
        {
            PlayerPrefs.SetString(CONSTANT.CAR_PREFAB_KEY, "char0");
        }

        GameObject prefab = Resources.Load(CONSTANT.CAR_PREFAB_PATH + PlayerPrefs.GetString(CONSTANT.CAR_PREFAB_KEY), typeof(GameObject)) as GameObject;

        ItemInfo itemInfo = prefab.GetComponent<ItemInfo>();
        // Only the prefab's PlayerView object is cloned, without the shop item and its locker.
        GameObject car = Instantiate(itemInfo.playerView.gameObject);
        car.transform.position = new Vector3(0, 1.8f, 1.64f);
        car.transform.localScale = Vect.one;
        car.transform.eulerAngles = Vect.zero;

        PlayerView view = car.GetComponent<PlayerView>();
        // ItemInfo.Start switches these off on store previews, so they are turned back on here.
        // The body stays kinematic until DoPlay.
        view.trailRenderer.enabled = true;
        view.enabled = true;
        view.rb.isKinematic = true;

        playerView = view;
        car.SetActive(true);
    }

    public void ShowPerfect(string text = null)
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonus);
        // Stopping the coroutine does not clear perfectCount, so a second perfect within the
        // roughly 2.4 seconds of display shows x2.
        StopAllCoroutines();
        StartCoroutine(IE_ShowPerfect(text));
    }

    IEnumerator IE_ShowPerfect(string text)
    {
        perfect.SetActive(true);
        perfectCount++;
        Random.seed = System.DateTime.Now.Millisecond;
        // Integer Random.Range excludes the max, so the index runs 0 to 3. A non-null text
        // replaces the whole label, count included.
        perfectTextCount.text = perfectString[Random.Range(0, perfectString.Length)] + " x" + perfectCount;

        if (text != null)
        {
            perfectTextCount.text = text;
        }

        yield return StartCoroutine(Actions.ZoomTo(perfect, PV.v_2p2, 0.1f));
        yield return StartCoroutine(Actions.ZoomTo(perfect, PV.v_1_1_1, 0.1f));
        yield return Wait.two;
        yield return StartCoroutine(Actions.ZoomTo(perfect, PV.v_1p2, 0.1f));
        yield return StartCoroutine(Actions.ZoomTo(perfect, PV.v_0_0_0, 0.1f));

        perfect.SetActive(false);
        perfectCount = 0;
    }

    public void HidePerfect()
    {
        // Only shrinks the popup over 0.2 seconds; it stays active and perfectCount keeps its
        // value.
        StopAllCoroutines();
        perfect.transform.DOScale(0, 0.2f);
    }

    private void Update()
    {
        // The release is handled before the UI and game-over return, so lifting over UI still
        // clears isDown, while a press over UI is ignored.
        if (Input.GetMouseButtonUp(0) && isDown)
        {
            isDown = false;
        }

        if (
            GameBehaviour.IsPointerOverUIObject(UI.Instance.UICanvas, Input.mousePosition) ||
            GlobalData.isGameOver
        )
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            isDown = true;
        }
    }

    private void FixedUpdate()
    {
        // isGround still holds the previous step's probe here, because CheckGround runs
        // afterwards.
        if (isDown && isGround && GlobalData.isInGamePlay)
        {
            playerView.Accelerate();
        }
        else
        {
            playerView.Brake();
        }

        CheckGround();
        UpdateRotation();

        CheckGameOver();
    }

    bool IsTapOnRight()
    {
        return Input.mousePosition.x > Screen.width / 2;
    }

    void CheckGround()
    {
        Vector3 pos = playerView.transform.position;
        // The ray points along this controller's down, not the car's, and reaches 0.4 units from
        // the car.
        Vector3 direction = -transform.up;
        float distance = 0.4f;
        Debug.DrawRay(pos, direction * distance, Color.red);

        RaycastHit hit;
        if (Physics.Raycast(pos, direction, out hit, distance, groundMask))
        {
            isGround = true;
        }
        else
        {
            isGround = false;
        }
    }

    void UpdateRotation()
    {
        bool isTurn = false;

        if (isGround)
        {
            playerView.rb.constraints = groundRB.constraints;
        }
        else
        {
            isTurn = true;
        }

        // When airborne with the press held, the car uses the nonGround constraint set and rotates
        // -200 degrees per second about X, about 4 degrees per 0.02-second step.
        if (isTurn)
        {
            if (isDown)
            {
                playerView.rb.constraints = nonGroundRB.constraints;
                Quaternion rotation = Quaternion.Euler(new Vector3(-1, 0, 0) * 200 * Time.deltaTime);
                playerView.rb.rotation *= rotation;
            }
            else
            {
                playerView.rb.constraints = groundRB.constraints;
            }
        }
    }

    void CheckGameOver()
    {
        // The isGameOver guard makes DoGameOver run once per fall.
        if (!GlobalData.isGameOver)
        {
            if (playerView.gameObject.transform.position.y < -0.5f)
            {
                GameManager.Instance.DoGameOver();
            }
        }
    }
}
