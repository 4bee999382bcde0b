/*
 * Adds a guided tutorial on top of the normal game mode. PopulateData instantiates a canvas
 * holding a blocker, tap and drag prompts and a label, hands them to three tutorial steps and
 * starts the first. The steps run one after another through their onEnd events, and DepopulateData
 * destroys the canvas and ends every step.
 */
using UnityEngine;
using Mercury;
using ChainReaction.Util;

public class TutorialGameMode : NormalGameMode {
    public GameObject canvasTemplate;
    public GameObject blockerTemplate;
    public GameObject tapTemplate;
    public GameObject dragTemplate;
    public GameObject labelTemplate;

    GameObject m_tutorialCanvas;
    GameObject m_blocker;
    GameObject m_tapPrompt;
    GameObject m_dragPrompt;
    GameObject m_tutorialLabel;
    ITutorial[] m_tutorials;
    int m_tutorialIdx;

    /// <summary>
    /// Unhooks the step that just ended and passes its Param to the next step before starting it;
    /// at index 0 there is no previous step, so the first receives null. After the last step the
    /// index equals the array length and nothing more starts.
    /// </summary>
    private void NextTutorial() {
        System.Object param = null;
        if (m_tutorialIdx > 0) {
            m_tutorials[m_tutorialIdx - 1].onEnd -= NextTutorial;
            param = m_tutorials[m_tutorialIdx - 1].Param;
        }
        if (m_tutorialIdx < m_tutorials.Length) {
            m_tutorials[m_tutorialIdx].onEnd += NextTutorial;
            m_tutorials[m_tutorialIdx].Param = param;

            m_tutorials[m_tutorialIdx].Start();
            m_tutorialIdx++;
        }
	}

    protected override void PopulateData(){
        base.PopulateData();

        // The prompts are parented to the canvas and hidden; the steps decide when to show them,
        // and destroying the canvas removes them all.
        m_tutorialCanvas = GameObject.Instantiate(canvasTemplate);
        m_blocker = GameObject.Instantiate(blockerTemplate);
        m_tapPrompt = GameObject.Instantiate(tapTemplate);
        m_dragPrompt = GameObject.Instantiate(dragTemplate);
        m_tutorialLabel = GameObject.Instantiate(labelTemplate);

        m_blocker.transform.SetParent(m_tutorialCanvas.transform, false);
        m_tapPrompt.transform.SetParent(m_tutorialCanvas.transform, false);
        m_dragPrompt.transform.SetParent(m_tutorialCanvas.transform, false);
        m_tutorialLabel.transform.SetParent(m_tutorialCanvas.transform, false);

        m_blocker.SetActive(false);
        m_tapPrompt.SetActive(false);
        m_dragPrompt.SetActive(false);
        m_tutorialLabel.SetActive(false);

        m_tutorials = new ITutorial[] {  new PutIngredientTutorial(m_customerManager)
                                            .SetObjects(m_blocker, m_tapPrompt, m_dragPrompt, m_tutorialLabel),
                                        new ServeOrderTutorial()
                                            .SetObjects(m_blocker, m_tapPrompt, m_dragPrompt, m_tutorialLabel),
                                        new ClearOrderTutorial(m_customerManager)
                                            .SetObjects(m_blocker, m_tapPrompt, m_dragPrompt, m_tutorialLabel)
                                    };
        m_tutorialIdx = 0;
        NextTutorial();
    }

    protected override void DepopulateData()
    {
        base.DepopulateData();

        GameObject.Destroy(m_tutorialCanvas);
        m_tutorialCanvas = null;
        m_blocker = null;
        m_tapPrompt = null;
        m_dragPrompt = null;
        m_tutorialLabel = null;

        // NextTutorial is unhooked before End is called, so ending a step here cannot start the
        // next one.
        for (int i = 0; i < m_tutorials.Length; i++) {
            m_tutorials[i].onEnd -= NextTutorial;
            m_tutorials[i].End();
        }
        m_tutorials = null;
    }
}
