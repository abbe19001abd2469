using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
// Animates the text of a running button
[RequireComponent(typeof(Text))]//automatically attach a files for this onto the Text object
public class AnimateText : MonoBehaviour
{
    /// <summary>
    /// Animates a "Calculating" label by adding dots.
    /// </summary>
    Text thisText;
    // Start is called before the first frame update
    public void Start()
    {
        thisText = GetComponent<Text>();
        print(thisText + " is the text");//prints the text
    }
    public void startAnimation()
    {
        // Fetched again because Start may not have run yet if the object began inactive.
        thisText = GetComponent<Text>();//re get component, because by default, this text object is set to be invisible when scene starts
        // Started by name so StopCoroutine with the same string can stop it.
        StartCoroutine("Animate");//calls this string
    }

    public void stopAnimation()
    {
        StopCoroutine("Animate");//calls this string
    }

    IEnumerator Animate()
    {
        while (true)
        {
            print(thisText.text);//prints the text again because I want to know if its null
            // Cycles "Calculating." to "Calculating.." to "Calculating..." and back every half
            // second.
            if (thisText.text != "Calculating...")//we can't write "." to a null string, so if the string isn't already "Calculating...", then just write again
                thisText.text += ".";
            else
                thisText.text = "Calculating.";
            yield return new WaitForSeconds(0.5f);
        }
    }
}
