using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIElementSpawner : MonoBehaviour
{
    #region singleton
    public static UIElementSpawner singleton { get; private set; }
    #endregion

    [SerializeField] private Text[] floatingTexts;
    [SerializeField] private float showTime = 1f;
    private int nextText;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Shows a floating text at the position for a short time.
    /// </summary>
    public void SpawnText( Vector2 _position, string _text, Color _color )
    {
        // The texts are taken in turn, so the oldest one is reused first.
        Text floatingText = floatingTexts[nextText];
        nextText = (nextText + 1) % floatingTexts.Length;

        floatingText.GetComponent<RectTransform>().anchoredPosition = _position;
        floatingText.text = _text;
        floatingText.color = _color;
        floatingText.gameObject.SetActive(true);
        StartCoroutine(IEnHideText(floatingText));
    }

    IEnumerator IEnHideText( Text _text )
    {
        yield return new WaitForSeconds(showTime);
        _text.gameObject.SetActive(false);
    }
}
