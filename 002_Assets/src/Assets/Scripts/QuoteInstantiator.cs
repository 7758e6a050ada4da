/*
 * After a 0.2 second wait, spawns a quotation trigger under this object, but only if the quote at
 * quoteIndex is not found yet.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class QuoteInstantiator : MonoBehaviour {
    public int quoteIndex;
    public Transform quotationParent;
    Vector3 quotationTextPosition;
    public bool parentIsParallax;
    public int layerIndex;
    public int orderInLayer;
    public string[] layerNames;

    void Start()
    {
        StartCoroutine(InstantiateQuote());
    }

    IEnumerator InstantiateQuote()
    {
        yield return new WaitForSeconds(0.2f);
        if (!QuotationManager.IsQuoteFound(quoteIndex))
        {
            Transform myTransform = transform;
            // The text position comes from the first child. The layer name is picked from
            // layerNames by layerIndex, which must be in range.
            quotationTextPosition = myTransform.GetChild(0).position;
            GameObject newTrigger = Instantiate(Resources.Load("Quotes/Quote_Trigger"), myTransform.position, Quaternion.identity) as GameObject;
            newTrigger.GetComponent<QuotationTrigger>().SetupQuote(quoteIndex, parentIsParallax, quotationParent, quotationTextPosition, layerNames[layerIndex], orderInLayer);
            newTrigger.transform.parent = myTransform;
        }    
    }
}
