/*
 * Input validators for TextMeshPro input fields: one accepts only digits, and the other builds a
 * parenthesized phone number as digits are typed. Validate gets the current text and caret
 * position by reference, appends to them, and returns the accepted character, or char 0 to reject
 * it.
 */
using System;
using UnityEngine;


namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Only ASCII digits are appended, and the caret moves one place past the new
            // character.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }

    }

    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9')
                return (char)0;

            int length = text.Length;

            // The loop runs from 0 up to the current length, but only the case where i equals
            // length appends; earlier cases only overwrite pos, so the final pos comes from the
            // last case run. For example, text "(12" has length 3, so case 3 appends ch and ") ",
            // giving "(123) " and pos 6.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length) text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length) text = text + ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length) text = text + ch;
                        pos = 3;
                        break;
                    case 3:
                        if (i == length) text = text + ch + ") ";
                        pos = 6;
                        break;
                    // Cases 4, 5 and 9 add the separator before the digit when the text ends where
                    // a separator belongs.
                    case 4:
                        if (i == length) text = text + ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length) text = text + " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length) text = text + ch;
                        pos = 7;
                        break;

                    case 7:
                        if (i == length) text = text + ch;
                        pos = 8;
                        break;
                    case 8:
                        if (i == length) text = text + ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length) text = text + "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length) text = text + ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length) text = text + ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length) text = text + ch;
                        pos = 13;
                        break;
                    case 13:
                        if (i == length) text = text + ch;
                        pos = 14;
                        break;

                }
            }

            // With 14 or more characters no case appends, but pos ends at 14 and ch is still
            // returned.
            return ch;
        }
    }
}
