/*
 * Runs a tutorial overlay of up to four pages that scale in and out with DOTween, and pulses a set
 * of arrow graphics on each page after the first. DisplayTutorial checks the inspector settings
 * and calls _uiController.UITutorial(). Display, which only runs when the saved TutorialOn flag is
 * set, plays the show animations, hides the game sprites, starts page one, pushes the Tutorial UI
 * type and pauses the game. Each NavigateThroughTutorial call advances _currentPage and restarts
 * the matching page coroutine; after page four it calls _uiController.UIHide(), and Hide pops the
 * UI and resumes. All tweens use SetUpdate(true) and realtime waits, so they advance regardless of
 * Time.timeScale.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
public class UITutorial : MonoBehaviour
{
    /// <summary>
    /// Stays false while a page is scaling in, so taps during a transition cannot skip pages; it
    /// becomes true once the new page is fully shown.
    /// </summary>
    private bool _canNavigateToNextPage;
    private UIController _uiController;
    private UIAnimator _uiAnimator;
    private UIGame _uiGame;

    [SerializeField] private bool _displayTutorial;

    enum DisplayType { FirstLaunch, Always }

    [ShowIf("_displayTutorial", true)] [SerializeField]
    private DisplayType _displayType;

    /// <summary>
    /// One-based page number. The page coroutines use _currentPage - 1 for the page being shown and
    /// _currentPage - 2 for the page being hidden.
    /// </summary>
    private int _currentPage = 1;

    /// <summary>
    /// Pages in display order, where index i is page i + 1; navigation reaches four pages, so four
    /// entries are indexed.
    /// </summary>
    [SerializeField] private RectTransform[] _tutorialPageRectTransformArray;
    [SerializeField] private float _newPageAnimationTime;
    [SerializeField] private Ease _newPageEase;

    [SerializeField] private RectTransform[] _arrowPageTwoRectTransformArray;
    [SerializeField] private RectTransform[] _arrowPageThreeRectTransformArray;
    [SerializeField] private RectTransform[] _arrowPageFourRectTransformArray;
    [SerializeField] private float _arrowAnimationTime;
    /// <summary>
    /// Y scale each arrow stretches to before it tweens back to 1.
    /// </summary>
    [SerializeField] private float _arrowAnimationYScale;
    [SerializeField] private Ease _arrowEase;

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
        _uiGame = FindObjectOfType<UIGame>();
    }

    public void Display(bool displayUIMiddleground)
    {
        // The saved TutorialOn flag overrides every caller, so with it off nothing is shown or
        // paused.
        if (!SaveGameController.Instance.SaveGameData.TutorialOn)
        {
            return;
        }
        
        if (displayUIMiddleground)
        {
            _uiAnimator.DisplayMiddlegroundAnimation();
        }
        
        _uiAnimator.DisplayAnimation();
        
        // Sprites are hidden before page one starts scaling in.
        _uiGame.HideAllSprites();
        StartCoroutine(AnimatePageOne());
        
        // The tutorial is pushed onto the UI stack before pausing, which is the reverse of the
        // order used in Hide.
        _uiController.PushUI(UIController.UIType.Tutorial);
        GameController.Instance.PauseGame();
        
        UnityAnalyticsController.Instance.TriggerEvent("UITutorial");
    }

    public void Hide(bool hideUIMiddleground)
    {
        if (hideUIMiddleground)
        {
            _uiAnimator.HideMiddlegroundAnimation();
        }
        
        _uiAnimator.HideAnimation();
        
        _uiController.PopUI();
        GameController.Instance.ResumeGame();
    }

    public void DisplayTutorial()
    {
        if (!_displayTutorial)
        {
            return;
        }
        
        // With FirstLaunch the tutorial opens only while GamePlayCounter is 0 or 1; for example, a
        // counter of 2 skips it. The return stops the method from also reaching the Always check.
        if (_displayType == DisplayType.FirstLaunch)
        {
            if (GameController.Instance.GamePlayCounter <= 1)
            {
                _uiController.UITutorial();
            }
            
            return;
        }
        
        if (_displayType == DisplayType.Always)
        {
            _uiController.UITutorial();
        }
    }
    
    /// <summary>
    /// Starting from page 1, the first accepted call moves to page 2 and the third to page 4. The
    /// fourth accepted call makes the value 5, which falls through to hiding the UI.
    /// </summary>
    public void NavigateThroughTutorial()
    {
        if (!_canNavigateToNextPage) return;
        _currentPage++;
        
        if (_currentPage == 2)
        {
            // Page coroutines loop forever, so the previous one must be stopped; otherwise its
            // arrows would keep pulsing next to the new page's arrows.
            StopAllCoroutines();
            StartCoroutine(AnimatePageTwo());
            return;
        }
        
        if (_currentPage == 3)
        {
            StopAllCoroutines();
            StartCoroutine(AnimatePageThree());
            return;
        }
        
        if (_currentPage == 4)
        {
            StopAllCoroutines();
            StartCoroutine(AnimatePageFour());
            return;
        }
        
        StopAllCoroutines();
        _uiController.UIHide();
    }
    
    public IEnumerator AnimatePageOne()
    {
        // Page one has no previous page to hide, so only index 0 scales in before navigation is
        // unlocked.
        _tutorialPageRectTransformArray[_currentPage - 1].DOScale(Vector3.one, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        _canNavigateToNextPage = true;
    }

    public IEnumerator AnimatePageTwo()
    {
        // Navigation is locked before the old page shrinks, so a second tap cannot start another
        // transition halfway through.
        _canNavigateToNextPage = false;
        _tutorialPageRectTransformArray[_currentPage - 2].DOScale(Vector3.zero, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        
        _tutorialPageRectTransformArray[_currentPage - 1].DOScale(Vector3.one, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        
        _canNavigateToNextPage = true;
        
        // The arrows pulse one after another, and each takes 2 × _arrowAnimationTime. For example,
        // 3 arrows at 0.2 s make a 1.2 s realtime cycle. The loop ends only when
        // NavigateThroughTutorial stops the coroutine.
        while (true)
        {
            for (int i = 0; i < _arrowPageTwoRectTransformArray.Length; i++)
            {
                _arrowPageTwoRectTransformArray[i].DOScaleY(_arrowAnimationYScale, _arrowAnimationTime).SetEase(_arrowEase).SetUpdate(true);
                yield return new WaitForSecondsRealtime(_arrowAnimationTime);
                _arrowPageTwoRectTransformArray[i].DOScaleY(1f, _arrowAnimationTime).SetEase(_arrowEase).SetUpdate(true);
                yield return new WaitForSecondsRealtime(_arrowAnimationTime);
            }
        }
    }

    /// <summary>
    /// Same sequence as AnimatePageTwo: it hides page two (index 1), shows page three (index 2),
    /// then loops over the page-three arrows.
    /// </summary>
    public IEnumerator AnimatePageThree()
    {
        _canNavigateToNextPage = false;
        _tutorialPageRectTransformArray[_currentPage - 2].DOScale(Vector3.zero, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        
        _tutorialPageRectTransformArray[_currentPage - 1].DOScale(Vector3.one, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        
        _canNavigateToNextPage = true;
        
        while (true)
        {
            for (int i = 0; i < _arrowPageThreeRectTransformArray.Length; i++)
            {
                _arrowPageThreeRectTransformArray[i].DOScaleY(_arrowAnimationYScale, _arrowAnimationTime).SetEase(_arrowEase).SetUpdate(true);
                yield return new WaitForSecondsRealtime(_arrowAnimationTime);
                _arrowPageThreeRectTransformArray[i].DOScaleY(1f, _arrowAnimationTime).SetEase(_arrowEase).SetUpdate(true);
                yield return new WaitForSecondsRealtime(_arrowAnimationTime);
            }
        }
    }

    /// <summary>
    /// Same sequence again: it hides page three (index 2), shows page four (index 3), then loops
    /// over the page-four arrows until the next tap closes the tutorial.
    /// </summary>
    public IEnumerator AnimatePageFour()
    {
        _canNavigateToNextPage = false;
        _tutorialPageRectTransformArray[_currentPage - 2].DOScale(Vector3.zero, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        
        _tutorialPageRectTransformArray[_currentPage - 1].DOScale(Vector3.one, _newPageAnimationTime).SetEase(_newPageEase).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_newPageAnimationTime);
        
        _canNavigateToNextPage = true;
        
        while (true)
        {
            for (int i = 0; i < _arrowPageFourRectTransformArray.Length; i++)
            {
                _arrowPageFourRectTransformArray[i].DOScaleY(_arrowAnimationYScale, _arrowAnimationTime).SetEase(_arrowEase).SetUpdate(true);
                yield return new WaitForSecondsRealtime(_arrowAnimationTime);
                _arrowPageFourRectTransformArray[i].DOScaleY(1f, _arrowAnimationTime).SetEase(_arrowEase).SetUpdate(true);
                yield return new WaitForSecondsRealtime(_arrowAnimationTime);
            }
        }
    }

}
