/*
 * Holds a costume's scene references and switches the shader keywords on its renderers as a 0–1
 * progress value changes. Initialize must be called before UpdateCostumeRenderers, because that
 * method reads the stored costume data.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.Utils;
using TMPro;
using UnityEngine;

namespace IOGame.IOCosmetic
{
    public class IOCostume : MonoBehaviour
    {
        [SerializeField]
        private CostumeBase costumeBase;
        [SerializeField]
        private TextMeshPro scoreText;
        [SerializeField]
        private Animator myAnimator;
        [SerializeField]
        private Transform accessoryRoot;
        [SerializeField]
        private SkeletonRoot skeletonRoot;

        [SerializeField]
        private List<Renderer> rendererList;

        /// <summary>
        /// Names the animator layer this costume plays and the render layer of its coloured parts.
        /// </summary>
        public IOItemType itemType;

        /// <summary>
        /// Costume data set by Initialize. Its CharacterMat list is indexed in parallel with
        /// rendererList, so the list needs at least as many entries as there are renderers.
        /// </summary>
        private CostumeData _costume;


        public TextMeshPro ScoreText
        {
            get { return scoreText; }
        }

        public Animator MyAnimator
        {
            get { return myAnimator; }
        }

        public Transform AccessoryRoot
        {
            get { return accessoryRoot; }
        }

        public SkeletonRoot SkeletonRoot
        {
            get { return skeletonRoot; }
        }

        public string LayerName => itemType.ToString();

        public void Initialize(CostumeData costumeData)
        {
            _costume = costumeData;
        }

        public void UpdateCostumeRenderers(float percent)
        {
            for (int i = 0; i < rendererList.Count; i++)
            {
                var mat = rendererList[i].material;

                var targetKeyword = _costume.CharacterMat[i].Keyword;
                var targetKeyword2 = _costume.CharacterMat[i].SmoothKeyword;

                // Both keywords are cleared first, so after each call exactly one of the pair is
                // enabled on each material.
                mat.DisableKeyword(targetKeyword);
                mat.DisableKeyword(targetKeyword2);

                // For example, a percent of 0.85 enables Keyword and 0.9 or more enables
                // SmoothKeyword. The switch happens at 0.9.
                if (percent < .9f)
                    mat.EnableKeyword(targetKeyword);
                else
                    mat.EnableKeyword(targetKeyword2);
            }
        }
    }
}
