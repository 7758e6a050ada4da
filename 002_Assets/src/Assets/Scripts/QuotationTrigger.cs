/*
 * Marks a quotation as found the first time anything enters its trigger, then shows the quote
 * panel one real-time second later. SetupQuote stores the quote index and placement data.
 * InstantiateQuotation uses that data to place a quote prefab in the scene with matching sorting
 * settings.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class QuotationTrigger : MonoBehaviour {
    int quotationIndex;
    Transform quotationParent;
    bool parentIsParallax;
    int orderInLayer;
    string layerName;
    bool triggerActive;
    Vector3 quotationtextPosition;


    void Start()
    {
        triggerActive = true;
    }
    /// <summary>
    /// The handler takes no collider, so any object entering fires it; triggerActive keeps it to
    /// one activation.
    /// </summary>
    void OnTriggerEnter2D()
    {
        if (triggerActive)
        {
            triggerActive = false;
            GetComponentInChildren<Animator>().SetTrigger("activate");
            StartCoroutine(DelayedShowQuotePanel());
            // The quote is saved as found right away, before the delayed panel appears.
            QuotationManager.SetQuoteFound(quotationIndex);
        }
    }

    IEnumerator DelayedShowQuotePanel()
    {
        // This is a real-time wait, so it still elapses when the time scale is zero.
        yield return new WaitForSecondsRealtime(1.0f);
        ShowNewQuotePanel();
    }

    void ShowNewQuotePanel()
    {
        MobileManager.Instance.quotePanelManager.ActivateQuotePanel(QuotationManager.myQuotes[quotationIndex], quotationIndex);
    }

	void InstantiateQuotation()
    {
        GameObject newQuotation = Instantiate(QuotationManager.quotePrefab, quotationtextPosition, Quaternion.identity) as GameObject;
        Transform newTransform = newQuotation.transform;

        if (quotationParent)
        {
            // For a parallax parent the quote is placed under the parent's first child instead of
            // the parent itself.
            if (parentIsParallax)
            {
                newTransform.parent = quotationParent.GetChild(0);
            }
            else
            {
                newTransform.parent = quotationParent;
            }
        }
        newQuotation.GetComponent<QuoteTextManager>().SetMeshText(QuotationManager.myQuotes[quotationIndex]);

        MeshRenderer quoteTextMeshRenderer = newQuotation.GetComponent<MeshRenderer>();
        quoteTextMeshRenderer.sortingLayerName = layerName;
        quoteTextMeshRenderer.sortingOrder = orderInLayer;

        // The white bar sprite is found under the first child and given the same sorting as the
        // text.
        SpriteRenderer whiteBarRenderer = newTransform.GetChild(0).GetComponentInChildren<SpriteRenderer>();
        whiteBarRenderer.sortingLayerName = layerName;
        whiteBarRenderer.sortingOrder = orderInLayer;
    }

    public void SetupQuote(int thisQuotationIndex, bool thisParentIsParallax, Transform thisQuotationParent, Vector3 thisTextPosition, string thisLayerName, int thisOrderInLayer)
    {
        quotationIndex = thisQuotationIndex;
        quotationParent = thisQuotationParent;
        parentIsParallax = thisParentIsParallax;
        orderInLayer = thisOrderInLayer;
        layerName = thisLayerName;
        quotationtextPosition = thisTextPosition;
    }
}
