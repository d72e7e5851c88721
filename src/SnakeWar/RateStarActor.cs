/*
 * Handles a five-star rating panel. Each button logs its rating through AnaLog, stores it in rate,
 * and lights that many stars by swapping each Image between the _light and dark sprites. On
 * iPhone, buttons one to four request the store review prompt and record 4 without changing the
 * stars. Buttons four (off iPhone) and five light every star in the list and toggle the panel's
 * active state, which hides it when it was showing.
 */
using System.Collections.Generic;
using SnakeWar.Config;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.UI;


namespace SnakeWar
{
    public class RateStarActor : MonoBehaviour
    {
        public Sprite _light;
        public Sprite dark;


        [System.NonSerialized] public int rate;
        public List<Image> stars;


        private void HideAll()
        {
            foreach (var img in stars)
            {
                img.sprite = dark;
                // Also disables the Image that GetComponentInChildren returns for each star;
                // ShowOne and HideOne treat a single star the same way.
                img.GetComponentInChildren<Image>().enabled = false;
            }
        }

        private void ShowAll()
        {
            foreach (var img in stars)
            {
                ShowOne(img);
            }
        }

        private void ShowOne(Image image)
        {
            image.sprite = _light;
            image.GetComponentInChildren<Image>().enabled = true;
        }

        private void HideOne(Image image)
        {
            image.sprite = dark;
            image.GetComponentInChildren<Image>().enabled = false;
        }

        public void OnBtn1()
        {
            AnaLog.AppRate(1);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Device.RequestStoreReview();
                // On iPhone a low rating is recorded as 4.
                rate = 4;
            }
            else
            {
                rate = 1;
                HideAll();
                ShowOne(stars[0]);
            }
        }

        public void OnBtn2()
        {
            AnaLog.AppRate(2);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Device.RequestStoreReview();
                rate = 4;
            }
            else
            {
                rate = 2;
                HideAll();
                ShowOne(stars[0]);
                ShowOne(stars[1]);
            }
        }

        public void OnBtn3()
        {
            AnaLog.AppRate(3);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Device.RequestStoreReview();
                rate = 4;
            }
            else
            {
                rate = 3;
                HideAll();
                // Same effect as ShowOne on the first three stars.
                stars[0].sprite = _light;
                stars[0].GetComponentInChildren<Image>().enabled = true;
                stars[1].sprite = _light;
                stars[1].GetComponentInChildren<Image>().enabled = true;
                stars[2].sprite = _light;
                stars[2].GetComponentInChildren<Image>().enabled = true;
            }
        }

        public void OnBtn4()
        {
            AnaLog.AppRate(4);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Device.RequestStoreReview();
                rate = 4;
            }
            else
            {
                rate = 4;
                ShowAll();
                gameObject.SetActive(!gameObject.activeSelf);
            }
        }

        public void OnBtn5()
        {
            AnaLog.AppRate(5);
            // This button skips the platform check, so it behaves the same on iPhone.
            rate = 5;
            ShowAll();
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
