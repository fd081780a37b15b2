/*
 * Runs the main 5-by-7 board of power-of-two squares: the player drags across adjacent squares,
 * and on release the chain merges into one square at its last cell, column gaps close and refill
 * from above, and the sum is counted into the score. Update feeds touch and mouse input into
 * touchBegan, touchMoved and touchEnded, which share the touching and isConnecting flags, the
 * collectionSquare chain and the current lineRenderer. Board, score, elapsed time and maxPow live
 * in PlayerPrefs: Start restores them, and SaveData writes them back after each merge and before
 * pausing. When no 2x2 block holds two equal values, a game-over sweep plays and another scene
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
public class Gmanager : MonoBehaviour
{
    public static bool isResume = false;
    public GameObject SquarePrefab;
    LineRenderer lineRenderer;
    bool touching = false, isConnecting = false;
    /// <summary>
    /// matrix[x, y] holds the square at world position (x, y), with column x from 0 to 4 and row y
    /// from 0 to 6; every cell is filled after Start.
    /// </summary>
    GameObject[,] matrix = new GameObject[5, 7];
    /// <summary>
    /// The chain being dragged, in touch order; its last entry is the square the line currently
    /// extends from.
    /// </summary>
    List<GameObject> collectionSquare = new List<GameObject>();
    /// <summary>
    /// maxPow is the highest exponent reached so far and bounds new random values; scoreLeft holds
    /// points already earned but not yet counted onto score by addScore.
    /// </summary>
    int maxPow = 4,score,scoreLeft;
    float time;
    public Text txtScore, txtTime;
    public GameObject background,GamePanel,PausePanel;
    /// <summary>
    /// Square colours by exponent: a value 2^k uses entry (k - 1) modulo the list count.
    /// </summary>
    public static List<string> listColor = new List<string>() {"d35058","f2b854","31a1cf",
        "97b345","b07764","73c4ae","7864ac",
        "c62127","f68e2f","1464a9","097377" };
    bool highLight=false;
    void Start()
    {
        Debug.Log("bat daus");
        // Restores the saved game; each cell is stored under the key formed by its x digit
        // followed by its y digit, so (3, 6) uses "36".
        maxPow = PlayerPrefs.GetInt("maxpow", 4);
        background.GetComponent<ChangeBackGround>().setBackground();
        time = PlayerPrefs.GetFloat("time", 0f);
        score = PlayerPrefs.GetInt("score", 0);
        txtScore.text = score.ToString();
        ShowTime();
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 7; y++)
            {
                int num = PlayerPrefs.GetInt((x.ToString() + y.ToString()), 0);
                // Zero means the cell was never saved or was reset by ClearData, so a random 2^k
                // is made with k from 1 to maxPow - 1, since the integer Random.Range excludes its
                // upper bound; with maxPow 4 that gives 2, 4 or 8.
                if (num == 0)
                    genSquare(x, y, new Vector2(x, y), (int)(Mathf.Pow(2, Random.Range(1, maxPow))));
                else
                    genSquare(x, y, new Vector2(x, y), num);
            }
        // Persists at once so a freshly generated board survives a scene reload.
        SaveData();
    }
    /// <summary>
    /// Scans each 2x2 block with lower-left corner (x, y) for any two cells of equal value and
    /// returns one of them; the bounds 4 and 6 keep x + 1 and y + 1 on the board. Only equality
    /// counts here. Returns (-1, -1) when no block has a pair, which hintClick ignores and addScore
    /// treats as the end of the game.
    /// </summary>
    Vector2 IndexOfHint()
    {
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 6; y++) {
                if (matrix[x, y].GetComponent<Square>().num == matrix[x + 1, y].GetComponent<Square>().num 
                    || matrix[x, y].GetComponent<Square>().num == matrix[x, y + 1].GetComponent<Square>().num
                    || matrix[x, y].GetComponent<Square>().num == matrix[x + 1, y + 1].GetComponent<Square>().num)
                    return new Vector2(x, y);
                else if (matrix[x + 1, y].GetComponent<Square>().num == matrix[x + 1, y + 1].GetComponent<Square>().num
                    || matrix[x, y + 1].GetComponent<Square>().num == matrix[x + 1, y + 1].GetComponent<Square>().num)
                    return new Vector2(x+1, y+1);
                else if (matrix[x, y + 1].GetComponent<Square>().num == matrix[x + 1, y].GetComponent<Square>().num)
                    return new Vector2(x, y+1);
            }
        }
        return new Vector2(-1, -1);
    }
    public void endGame()
    {
        StartCoroutine(gameOver());
    }
    public void hintClick()
    {
        Vector2 v = IndexOfHint();
        if (v == new Vector2(-1, -1)) return;
        // Plays the highlight animation on the cell the scan returned, plus the third AudioSource
        // on this object.
        matrix[(int)v.x, (int)v.y].GetComponent<Animator>().Play("HighLight");
        GetComponents<AudioSource>()[2].Play();
    }
    void SaveData()
    {
        PlayerPrefs.SetFloat("time", time);
        // Includes scoreLeft so points still being counted up by addScore are kept if the scene
        // changes mid-count.
        PlayerPrefs.SetInt("score", score + scoreLeft);
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 7; y++)
                PlayerPrefs.SetInt((x.ToString() + y.ToString()), matrix[x, y].GetComponent<Square>().num);
    }

    /// <summary>
    /// Resets every saved key, so the next Start builds a new random board with maxPow 4 and zero
    /// score and time.
    /// </summary>
    public static void ClearData()
    {
        PlayerPrefs.SetInt("maxpow", 4);
        PlayerPrefs.SetFloat("time", 0f);
        PlayerPrefs.SetInt("score", 0);
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 7; y++)
                PlayerPrefs.SetInt((x.ToString() + y.ToString()), 0);
    }
    /// <summary>
    /// Parses RRGGBB or RRGGBBAA hex, with an optional 0x or # prefix, into a Color32; for example
    /// "#FF8000" gives r 255, g 128, b 0 and alpha 255. Fewer than six digits makes Substring
    /// throw.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", "");//in case the string is formatted 0xFFFFFF
        hex = hex.Replace("#", "");//in case the string is formatted #FFFFFF
        byte a = 255;//assume fully visible unless specified in hex
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        //Only use alpha if the string has enough characters
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }
    void touchBegan(Vector2 pos)
    {
        touching = true;
    }
    void touchMoved(Vector2 pos)
    {
        // The first hit under the pointer starts a new chain; the zero-direction raycast just
        // picks the collider at that point.
        if (!isConnecting)
        {
            RaycastHit2D hit2d = Physics2D.Raycast(cvtPosWorld2d(pos), Vector2.zero);
            if (hit2d.collider != null)
            {
                isConnecting = true;
                GameObject obj = hit2d.transform.gameObject;
                collectionSquare.Clear();
                collectionSquare.Add(obj);
                lineRenderer = obj.GetComponentInChildren<LineRenderer>();
                obj.GetComponent<Animator>().Play("SquareTouch");
                touchSquareSound(1);
            }
        }
        else
        {
            // While connecting, the end of the current line follows the pointer; moving onto an
            // earlier chain square cuts the chain back to it, and a new square is tried as the
            // next link.
            Vector2 touchPosition = cvtPosWorld2d(pos);
            lineRenderer.SetPosition(1, touchPosition);
            RaycastHit2D hit2d = Physics2D.Raycast(touchPosition, Vector2.zero);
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
    /// <summary>
    /// Setting num on the prefab before Instantiate makes the clone start with that value. The
    /// square is stored in matrix[x, y] but spawned at position, which may lie above the board so
    /// that moveSquareTo can drop it in.
    /// </summary>
    void genSquare(int x, int y, Vector2 position, int num)
    {
        SquarePrefab.GetComponent<Square>().num = num;
        matrix[x, y] = Instantiate(SquarePrefab, new Vector3(position.x, position.y), Quaternion.identity);
        LineRenderer line = matrix[x, y].GetComponentInChildren<LineRenderer>();
        line.SetPositions(new Vector3[] { position, position });
        // The colour index is log2(num) - 1, wrapped by the list size; with the eleven listed
        // colours, 2 uses entry 0, 4 uses entry 1 and 4096 wraps back to entry 0.
        Color color = hexToColor(listColor[((int)Mathf.Log(SquarePrefab.GetComponent<Square>().num, 2) - 1) % listColor.Count]);
        matrix[x, y].GetComponentsInChildren<SpriteRenderer>()[0].color = color;
        matrix[x, y].GetComponentsInChildren<SpriteRenderer>()[1].color = color;
        line.SetColors(color, color);
        // powOf2nearest sets highLight when a merge reaches a new exponent above 5. The flag is
        // used up by the very next generated square, which is the merged one.
        if (highLight)
        {
            matrix[x, y].GetComponent<Animator>().Play("HighLight");
            highLight = false;
            GetComponents<AudioSource>()[2].Play();
            // Values above 1000, that is 1024 and up, also schedule a full-screen ad after one
            // second.
            if (num > 1000) StartCoroutine(showAdsDelay(1));
        }
        else
            matrix[x, y].GetComponent<Animator>().Play("SquareIn");
    }
    IEnumerator showAdsDelay(int s)
    {
        yield return new WaitForSeconds(s);
        AdManager.AdsFullScreen_Show(50);
    }

    void moveSquareTo(GameObject obj, Vector2 target)
    {
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(target.x, target.y), "time", .5f, "easetype", iTween.EaseType.easeOutCubic));
        obj.GetComponentInChildren<LineRenderer>().SetPositions(new Vector3[] { target, target });
    }
    /// <summary>
    /// Returns the largest power of two not above num; for 12, pow climbs until 2^4 = 16 exceeds
    /// 12, and 8 is returned. A new record exponent updates maxPow and its saved value, and one
    /// above 5 arms highLight for the next genSquare.
    /// </summary>
    int powOf2nearest(int num)
    {
        int pow = 0;
        while (Mathf.Pow(2, ++pow) <= num) { }
        if (pow - 1 > maxPow)
        {
            maxPow = pow - 1;
            if (maxPow > 5) highLight = true;
            PlayerPrefs.SetInt("maxpow", maxPow);
        }
        return (int)Mathf.Pow(2, --pow);
    }
    IEnumerator addScore(int sum)
    {
        // Adding to scoreLeft first means SaveData sees the full total even while counting. score
        // then rises by one per iteration, and only the last seven steps wait 0.05 s each, so
        // large sums jump almost at once and then tick.
        scoreLeft += sum;
        for (int i = 0; i < sum; i++)
        {
            score++; scoreLeft--;
            txtScore.text = score.ToString();
            if (sum - i < 8)
                yield return new WaitForSeconds(0.05f);
        }
        // The game-over check runs only after counting finishes, against the board as already
        // collapsed and refilled.
        if (IndexOfHint() == new Vector2(-1, -1)) StartCoroutine(gameOver());
        SaveData();
    }
    IEnumerator gameOver()
    {
        // Highlights one row every 0.2 s, from bottom to top, before loading the game-over scene.
        for(int y=0;y<7;y++)
        {
            for (int x = 0; x < 5; x++)
            {
                matrix[x, y].GetComponent<Animator>().Play("HighLight");
            }
            yield return new WaitForSeconds(.2f);
        }
        yield return new WaitForSeconds(0.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
    void touchSquareSound(int numOfSquare)
    {
        AudioSource aus = this.GetComponent<AudioSource>();
        // Volume and pitch rise with chain length; at 3 squares the volume is 0.8 and the pitch
        // 1.6.
        aus.volume = 0.5f + numOfSquare * 1.0f / 10;
        aus.pitch = 1f + numOfSquare * 1.0f / 5;
        aus.Play();
    }
    void touchEnded(Vector2 touchPos)
    {
        // A single square or an empty chain is not a merge; it only gets its line reset below.
        if (collectionSquare.Count > 1)
        {
            GetComponents<AudioSource>()[1].Play();
            int sum = 0;
            for (int i = 0; i < collectionSquare.Count; i++)
            {
                sum += collectionSquare[i].GetComponent<Square>().num;
            }
            StartCoroutine(addScore(sum));
            GameObject lastSquare = collectionSquare[collectionSquare.Count - 1];
            // The merged square replaces lastSquare in matrix at the last chain cell, so
            // lastSquare, now out of matrix, is animated away with the rest of the chain while the
            // new square stays. The (int) casts assume squares sit on whole-number positions.
            genSquare((int)lastSquare.transform.position.x, (int)lastSquare.transform.position.y,lastSquare.transform.position, powOf2nearest(sum));
            Vector2 v = new Vector2((int)lastSquare.transform.position.x, (int)lastSquare.transform.position.y);
            // In each column, surviving squares shift down by the count of chain squares below
            // them; if rows 1 and 3 were chained, row 2 moves to 1 and rows 4 to 6 move to 2 to 4.
            // If the merged square moves, v follows it.
            for (int x = 0; x < 5; x++)
            {
                int removed = 0;
                for (int y = 0; y < 7; y++)
                {
                    if (collectionSquare.IndexOf(matrix[x, y]) >= 0)
                    {
                        removed++;
                    }
                    else
                    {
                        if (new Vector2(x, y) == v)
                            v = new Vector2(x, y - removed);
                        matrix[x, y - removed] = matrix[x, y];
                    }
                }
                // The emptied top rows get new random squares spawned removed rows higher, so each
                // falls the same distance as the gap it fills; once maxPow passes 8, the exponent
                // stays between 1 and 7.
                for (int y = 7 - removed; y < 7; y++)
                {
                    if (maxPow <= 8)
                        genSquare(x, y, new Vector2(x, y + removed), (int)(Mathf.Pow(2, Random.Range(1, maxPow))));
                    else
                        genSquare(x, y, new Vector2(x, y + removed), (int)(Mathf.Pow(2, Random.Range(1, 8))));
                }
            }

            // Chain squares are moved to z = 2, slid into the merged cell and destroyed when the
            // 0.5 s slide ends.
            foreach (GameObject obj in collectionSquare)
            {

                Vector3 pos = obj.transform.position;
                pos.z = 2;
                obj.transform.position = pos;
                iTween.MoveTo(obj, iTween.Hash("position", new Vector3(v.x, v.y, 2), "time", .5f, "easetype", iTween.EaseType.easeOutCubic));
                Destroy(obj, .5f);
            }
            // Every square, old or new, then tweens to its grid cell, which produces the falling
            // and refilling motion.
            for (int x = 0; x < 5; x++)
                for (int y = 0; y < 7; y++)
                {
                    moveSquareTo(matrix[x, y], new Vector2(x, y));
                }
            
        }
        // Collapses any remaining drawn line and resets lineRenderer to the first square before
        // the chain is cleared.
        if (collectionSquare.Count > 0)touchBack(0);
        collectionSquare.Clear();
        touching = false; isConnecting = false;
    }
    /// <summary>
    /// Cuts the chain back to index i: lines from i to the end collapse onto their own squares,
    /// entries after i are removed, and square i's line becomes the one that follows the pointer.
    /// </summary>
    void touchBack(int i)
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
    /// A candidate joins only within 1.5 units of the last square, which admits all eight
    /// neighbours since a diagonal is about 1.41 away. Its value must equal the last one or, once
    /// the chain has two squares, be exactly double it, such as 4 after 2.
    /// </summary>
    void touchNext(GameObject obj)
    {
        GameObject lastSquare = collectionSquare[collectionSquare.Count - 1];
        float distance = Vector3.Distance(obj.transform.position, lastSquare.transform.position);
        if (distance < 1.5f)
            if (obj.GetComponent<Square>().num == lastSquare.GetComponent<Square>().num||
                (obj.GetComponent<Square>().num/ lastSquare.GetComponent<Square>().num == 2 && collectionSquare.Count>=2))
            {
                collectionSquare.Add(obj);
                // Fixes the previous line's end on the new square before switching lineRenderer to
                // the new square's own line.
                lineRenderer.SetPosition(1, obj.transform.position);
                lineRenderer = obj.GetComponentInChildren<LineRenderer>();
                obj.GetComponent<Animator>().Play("SquareTouch");
                touchSquareSound(collectionSquare.Count);
            }
    }
    /// <summary>
    /// Saves first because loading another scene discards this board, and Start rebuilds it from
    /// PlayerPrefs on return.
    /// </summary>
    public void Pause()
    {
        SaveData();
        UnityEngine.SceneManagement.SceneManager.LoadScene("PauseScene");
    }
    void ShowTime()
    {
        // Time advances only while the game runs at normal speed; 125.7 seconds shows as "02:05".
        if (Time.timeScale == 1)
        {
            time += Time.deltaTime;
            int sec = (int)time;
            int mi = sec / 60;
            sec = sec - mi * 60;
            string m, s;
            if (mi < 10)
                m = "0" + mi;
            else
                m = mi.ToString();
            if (sec < 10)
                s = "0" + sec;
            else
                s = sec.ToString();
            txtTime.text = m + ":" + s;
        }
    }
    void Update()
    {
        ShowTime();
        if (Input.touchCount > 0)
        {
            // A single-finger touch and the mouse drive the same handlers; touching blocks a
            // second begin and keeps touchMoved running every frame until release.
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
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }
    private Vector2 cvtPosWorld2d(Vector2 v)
    {
        var worldPos = Camera.main.ScreenToWorldPoint(v);
        return new Vector2(worldPos.x, worldPos.y);
    }
}
