/*
 * Pulses a CanvasGroup's alpha down to _minAlpha and back up to 1 in an endless coroutine, moving
 * speed units per second; OnDisable stops it and OnEnable restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAlphaChanger : MonoBehaviour {

    [SerializeField]
    private CanvasGroup _canvasGruop;

    [SerializeField]
    private float _minAlpha = 0.4f;

    [SerializeField]
    private float speed = 1f;

    // Use this for initialization
    void Start () {
        StartCoroutine(ChangeAlpha());
    }

    void OnEnable()
    {
        StartCoroutine(ChangeAlpha());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator ChangeAlpha()
    {
        while(true)
        {
            for(float i = _canvasGruop.alpha;i > _minAlpha;)
            {
                yield return null;
                // At speed 1 and _minAlpha 0.4, a fade from 1 takes about 0.6 s, and the last step
                // may dip below the minimum.
                i -= speed * Time.deltaTime;
                _canvasGruop.alpha = i;
            }
            for (float i = _canvasGruop.alpha; i <= 1.0f;)
            {
                yield return null;
                i += speed * Time.deltaTime;
                _canvasGruop.alpha = i;
            }
        }
    }
}
