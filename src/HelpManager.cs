/*
 * Plays a four-step tutorial on a small set of squares: nextHelp spawns each step's squares and
 * sets the path an animated hand repeats, and the player must chain every square of the step to
 * advance. Input handling mirrors the main game. touchBegan, touchMoved and touchEnded share the
 * touching and isConnecting flags, collectionSquare and lineRenderer, and link squares by the same
 * adjacency and value rules. After the fourth step is completed, the game scene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HelpManager : MonoBehaviour {
    bool touching = false, isConnecting = false;
    public GameObject background;
    public GameObject SquarePrefab, Hand;
    List<GameObject> collectionSquare = new List<GameObject>();
    /// <summary>
    /// helpIndex is the current step, 1 to 4 after Start; beginHand and endHand are the start and
    /// end of the hand's demo path.
    /// </summary>
    LineRenderer lineRenderer; Vector3 beginHand, endHand; int helpIndex = 0;
    /// <summary>
    /// The last square created by genSquare; after a finished step this is the merged result, which
    /// nextHelp removes.
    /// </summary>
    GameObject newSquare;
    void Start()
    {
        background.GetComponent<ChangeBackGround>().setBackground();
        // Sets up step 1 before handMove starts, so the hand already has a path.
        nextHelp();
        StartCoroutine(handMove());

        AdManager.AdsFullScreen_Show(80);
    }
    /// <summary>
    /// Each call advances one step and spawns its squares. The values make the full chain legal:
    /// step 4's 2, 2, 2, 4, 8 links by equal pairs and then doublings, sums to 18 and merges into
    /// 16.
    /// </summary>
    void nextHelp()
    {
        // Getting here with helpIndex 4 means the last step was completed.
        if (helpIndex == 4)
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game Scene");
        else
        {
            Hand.SetActive(true);
            // Removes the previous step's merged square; touchEnded destroys the chain squares
            // separately.
            Destroy(newSquare);
            helpIndex++;
            switch (helpIndex)
            {
                case 1:
                    beginHand = new Vector3(2, 4);
                    endHand = new Vector3(2, 3);
                    genSquare(new Vector2(2, 3), 2);
                    genSquare(new Vector2(2, 4), 2);
                    break;
                case 2:
                    beginHand = new Vector3(1, 2);
                    endHand = new Vector3(3, 4);
                    genSquare(new Vector2(1, 2), 2);
                    genSquare(new Vector2(2, 3), 2);
                    genSquare(new Vector2(3, 4), 4);
                    break;
                case 3:
                    beginHand = new Vector3(0, 2);
                    endHand = new Vector3(3, 2);
                    genSquare(new Vector2(0, 2), 2);
                    genSquare(new Vector2(1, 2), 2);
                    genSquare(new Vector2(2, 2), 2);
                    genSquare(new Vector2(3, 2), 2);
                    break;
                case 4:
                    beginHand = new Vector3(0, 2);
                    endHand = new Vector3(4, 2);
                    genSquare(new Vector2(0, 2), 2);
                    genSquare(new Vector2(1, 2), 2);
                    genSquare(new Vector2(2, 2), 2);
                    genSquare(new Vector2(3, 2), 4);
                    genSquare(new Vector2(4, 2), 8);
                    break;
            }
            
        }
    }
    /// <summary>
    /// Loops for the life of the scene: each second the hand jumps back to beginHand and slides to
    /// endHand over 0.9 s, leaving a short pause at the end.
    /// </summary>
    IEnumerator handMove()
    {
        while (true)
        {
            Hand.transform.position = beginHand;
            iTween.MoveTo(Hand, iTween.Hash("position", endHand, "time", .9f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Unlike the board version, the value, line and colours are set on the prefab itself and then
    /// copied by Instantiate; each new square is kept in newSquare.
    /// </summary>
    void genSquare(Vector2 position, int num)
    {
        SquarePrefab.GetComponent<Square>().num = num;
        LineRenderer line = SquarePrefab.GetComponentInChildren<LineRenderer>();
        line.SetPositions(new Vector3[] { position, position });
        Color color = Gmanager.hexToColor(Gmanager.listColor[(int)(Mathf.Log(SquarePrefab.GetComponent<Square>().num, 2) - 1) % Gmanager.listColor.Count]);
        SquarePrefab.GetComponentsInChildren<SpriteRenderer>()[0].color = color;
        SquarePrefab.GetComponentsInChildren<SpriteRenderer>()[1].color = color;
        line.SetColors(color, color);
        newSquare=Instantiate(SquarePrefab, new Vector3(position.x, position.y), Quaternion.identity);
        newSquare.GetComponent<Animator>().Play("SquareIn");
    }
    void moveSquareTo(GameObject obj, Vector2 target)
    {
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(target.x, target.y), "time", .5f, "easetype", iTween.EaseType.easeOutCubic));
        obj.GetComponentInChildren<LineRenderer>().SetPositions(new Vector3[] { target, target });
    }
    /// <summary>
    /// Largest power of two not above num, such as 8 for a sum of 8 and 16 for 18; unlike the game
    /// version, it changes no maximum value or saved data.
    /// </summary>
    int powOf2nearest(int num)
    {
        int pow = 0;
        while (Mathf.Pow(2, ++pow) <= num)
        { }
        return (int)Mathf.Pow(2, --pow);
    }
    void touchSquareSound(int numOfSquare)
    {
        AudioSource aus = this.GetComponent<AudioSource>();
        // Louder and higher as the chain grows; 2 squares give volume 0.7 and pitch 1.4.
        aus.volume = 0.5f + numOfSquare * 1.0f / 10;
        aus.pitch = 1f + numOfSquare * 1.0f / 5;
        aus.Play();
    }
    void touchBegan(Vector2 pos)
    {
        touching = true;
    }
    void touchMoved(Vector2 pos)
    {
        if (!isConnecting)
        {
            RaycastHit2D hit2d = Physics2D.Raycast(cvtPosWorld2d(pos), Camera.main.transform.forward);
            if (hit2d.collider != null)
            {
                isConnecting = true;
                GameObject obj = hit2d.transform.gameObject;
                collectionSquare.Clear();
                collectionSquare.Add(obj);
                lineRenderer = obj.GetComponentInChildren<LineRenderer>();
                obj.GetComponent<Animator>().Play("SquareTouch");
                touchSquareSound(1);
                // Hides the hand while the player drags; it reappears after a failed attempt.
                Hand.SetActive(false);
            }
        }
        else
        {
            Vector2 touchPosition = cvtPosWorld2d(pos);
            lineRenderer.SetPosition(1, touchPosition);
            RaycastHit2D hit2d = Physics2D.Raycast(touchPosition, Camera.main.transform.forward);
            if (hit2d.collider != null)
            {
                GameObject obj = hit2d.transform.gameObject;

                if (obj != collectionSquare[collectionSquare.Count - 1])
                {
                    int indexObj = collectionSquare.IndexOf(obj);
                    if (indexObj >= 0)
                        touchBack(indexObj);
                    else
                        touchNext(obj);
                }

            }
        }
    }
    void touchEnded(Vector2 touchPos)
    {
        // A step counts as done only when the chain has helpIndex + 1 squares, which equals the
        // number spawned for that step, so every square must be included.
        if ((helpIndex == 1 && collectionSquare.Count == 2)||
            (helpIndex == 2 && collectionSquare.Count == 3) ||
            (helpIndex == 3 && collectionSquare.Count == 4) ||
            (helpIndex == 4 && collectionSquare.Count == 5))
        {
            GetComponents<AudioSource>()[1].Play();
            int sum = 0;
            for (int i = 0; i < collectionSquare.Count; i++)
            {
                sum += collectionSquare[i].GetComponent<Square>().num;
            }
            GameObject lastSquare = collectionSquare[collectionSquare.Count - 1];
            // Spawns the merged square at the last chain square and stores it in newSquare, which
            // the following nextHelp call destroys.
            genSquare(lastSquare.transform.position, powOf2nearest(sum));
            Vector2 v = new Vector2((int)lastSquare.transform.position.x, (int)lastSquare.transform.position.y);

            // Chain squares move to z = 2, slide into the last cell and are destroyed after 0.5 s,
            // while nextHelp spawns the next step.
            foreach (GameObject obj in collectionSquare)
            {
                Vector3 pos = obj.transform.position;
                pos.z = 2;
                obj.transform.position = pos;
                iTween.MoveTo(obj, iTween.Hash("position", new Vector3(v.x, v.y, 2), "time", .5f, "easetype", iTween.EaseType.easeOutCubic));
                Destroy(obj, .5f);
            }
            nextHelp();
        }
        else
        {
            // An incomplete chain removes nothing, and the hand demo is shown again.
            Hand.SetActive(true);
        }
        // Collapses drawn lines and trims the chain to its first square before clearing it.
        if (collectionSquare.Count > 0) touchBack(0);
        collectionSquare.Clear();
        touching = false; isConnecting = false;
    }
    /// <summary>
    /// Trims the chain back to index i, collapsing each dropped square's line and making square i's
    /// line follow the pointer.
    /// </summary>
    private void touchBack(int i)
    {
        int count = collectionSquare.Count;
        lineRenderer = collectionSquare[i].GetComponentInChildren<LineRenderer>();
        for (int j = count - 1; j >= i; j--)
        {
            collectionSquare[j].GetComponentInChildren<LineRenderer>().SetPositions(
                    new Vector3[]{collectionSquare[j].transform.position,
                    collectionSquare[j].transform.position});
            if (j > i) collectionSquare.RemoveAt(j);
        }
    }
    /// <summary>
    /// Same linking rule as the game: within 1.5 units, diagonals included, with an equal value, or
    /// double the last value once two squares are chained.
    /// </summary>
    private void touchNext(GameObject obj)
    {
        GameObject lastSquare = collectionSquare[collectionSquare.Count - 1];
        float distance = Vector3.Distance(obj.transform.position, lastSquare.transform.position);
        if (distance < 1.5f)
            if (obj.GetComponent<Square>().num == lastSquare.GetComponent<Square>().num ||
                (obj.GetComponent<Square>().num / lastSquare.GetComponent<Square>().num == 2 && collectionSquare.Count >= 2))
            {
                collectionSquare.Add(obj);
                lineRenderer.SetPosition(1, obj.transform.position);
                lineRenderer = obj.GetComponentInChildren<LineRenderer>();
                obj.GetComponent<Animator>().Play("SquareTouch");
                touchSquareSound(collectionSquare.Count);
            }
    }
    // Update is called once per frame
    void Update () {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                if (!touching) touchBegan(Input.GetTouch(0).position);
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
                touchMoved(Input.GetTouch(0).position);
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                if (touching) touchEnded(Input.GetTouch(0).position);
        }
        if (Input.GetMouseButtonDown(0))
            if (!touching) touchBegan(Input.mousePosition);
        if (touching)
            touchMoved(Input.mousePosition);
        if (Input.GetMouseButtonUp(0))
            if (touching) touchEnded(Input.mousePosition);
        // Escape leaves the tutorial for the home scene without finishing it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        }
    }
    private Vector2 cvtPosWorld2d(Vector2 v)
    {
        var worldPos = Camera.main.ScreenToWorldPoint(v);
        return new Vector2(worldPos.x, worldPos.y);
    }
}
