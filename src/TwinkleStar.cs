/*
 * Makes a share of a star particle system's live particles flicker by rerolling their alpha every
 * few frames. Start hides the system when the shared star-dust count is zero or less; otherwise it
 * scales the particle cap by that count and starts StartTwinkle, which loops for the object's
 * life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// minFrame and maxFrame feed the int Random.Range, whose upper bound is exclusive, so the defaults
/// 3 and 5 give waits of 3 or 4 frames.
/// </summary>
public class TwinkleStar : MonoBehaviour {

    //------------------------------------------
    //変数宣言開始
    //------------------------------------------

    [SerializeField]
    [Header("瞬きする間隔の最小フレーム　例）１０だったら、１０フレームごとに瞬く")]
    [Range(0, 50)]
    int minFrame = 3;
    //瞬きする間隔の最小フレーム　例）１０だったら、１０フレームごとに瞬く

    [SerializeField]
    [Header("瞬きする間隔の最大フレーム　例）２５だったら、２５フレームごとに瞬く")]
    [Range(0, 50)]
    int maxFrame = 5;
    //瞬きする間隔の最大フレーム　例）２５だったら、２５フレームごとに瞬く

    [SerializeField]
    [Header("星の全体の？％が瞬く対象にする")]
    [Range(0, 100)]
    int wholePercent = 50;
    //星の全体の？％が瞬く対象にする

    [SerializeField]
    [Header("最小のアルファ")]
    [Range(0, 1)]
    float minAlpha = 0.5f;
    //最小のアルファ

    [SerializeField]
    [Header("最大のアルファ")]
    [Range(0, 1)]
    float maxAlpha = 1f;
    //最大のアルファ

    ParticleSystem _particleSystem;
    //パーティクルシステム

    ParticleSystem.Particle[] _array;
    //パーティクル配列

    GlobalWork _gWork;

    bool _init = false;
    //初期化フラグ


    //--------------------
    // アクティブになった時に実行される
    //--------------------
    void Start()
    {
        _particleSystem = GetComponent<ParticleSystem>();
        _gWork = SingletonMonoBehaviour<GlobalWork>.Instance;

        if (_gWork.siGame.u16StarDustCount <= 0)
        {
            _particleSystem.gameObject.SetActive(false);
            return;
        }

        {
            var main = _particleSystem.main;
            {
                //珠歌したスター数をもとに、出現するスター数を変える
                float f0 = _gWork.siGame.u16StarDustCount / (float)GlobalManager.MAX_STAR_DUST;
                // The float cast avoids integer division; for example, a count of 30 out of 100
                // with a cap of 200 gives 60, and the int cast truncates small results toward 0.
                float f1 = f0 * main.maxParticles;
                main.maxParticles = (int)f1;
            }
        }

        // StartTwinkle waits one frame before sizing its buffer, so the buffer matches the scaled
        // cap.
        StartCoroutine(StartTwinkle());
    }

    // Update is called once per frame
    void Update()
    {
    }

    void LateUpdate()
    {
    }

    //----------------------------------->>
    //更新:星の瞬く演出の処理
    //<<-----------------------------------
    IEnumerator StartTwinkle()
    {
        //1フレーム待つ
        yield return null;

        //パーティクル配列に星の数に合わせて領域を確保
        _array = new ParticleSystem.Particle[_particleSystem.main.maxParticles];

        //ずっとやって欲しい作業なので
        while (true)
        {
            //瞬く間隔をランダムフレームで
            int waitFrameCount = Random.Range(minFrame, maxFrame);

            //Updateを指定フレーム分のみ待つ
            for (int i = 0; i < waitFrameCount; ++i)
                yield return null;

            //get
            int amount = _particleSystem.GetParticles(_array);


            //星の色を瞬かせる（瞬かす星は全体の　第２引数　/ 100）
            for (int i = 0; i < amount; ++i)
            {
                
                // A particle is dimmed when the roll is below wholePercent, so 50 means about half
                // of the stars change alpha on each pass.
                if ( Random.Range(0, 100) < wholePercent)
                {
                    // Particle is a struct, so its color is copied, edited and assigned back, and
                    // nothing changes until SetParticles.
                    Color color = _array[i].color;
                    // The float Random.Range includes both ends, so alpha falls between 0.5 and 1
                    // by default.
                    color.a = Random.Range(minAlpha, maxAlpha);
                    _array[i].color = color;
                }
            }

            //set
            _particleSystem.SetParticles(_array, amount);
        }
    }
}
