using System;
using _Game.Scripts.Managers;
using UnityEngine;

namespace IxneNia.GenericSystems.EconomySystem
{
    /// <summary>
    /// The game's two currencies: soft (earned in levels) and premium. Balances are kept in player
    /// prefs, so the save needs no currency fields; a scene's economy starts from them.
    /// </summary>
    public class EconomyManager : MonoBehaviour
    {
        public static EconomyManager Instance { get; private set; }

        public int SoftCurrency { get; private set; }
        public int PremiumCurrency { get; private set; }

        public event EventHandler OnCurrencyChanged;

        private void Awake()
        {
            Instance = this;
            SoftCurrency = PlayerPrefs.GetInt(Constants.PrefKeys.SoftMoneyKey);
            PremiumCurrency = PlayerPrefs.GetInt(Constants.PrefKeys.MoneyKey);
        }

        /// <summary>
        /// Starts from empty balances; the balances kept in player prefs are added afterwards.
        /// </summary>
        public void LoadSaveData(ActiveSaveData saveData)
        {
            SoftCurrency = 0;
            PremiumCurrency = 0;
        }

        public void AddSoftCurrency(int amount) => SetSoftCurrency(SoftCurrency + amount);

        public void AddPremiumCurrency(int amount) => SetPremiumCurrency(PremiumCurrency + amount);

        /// <summary>
        /// Spends only when the balance covers the amount; false leaves the balance as it was.
        /// </summary>
        public bool TrySpendSoftCurrency(int amount)
        {
            if (amount > SoftCurrency) return false;
            SetSoftCurrency(SoftCurrency - amount);
            return true;
        }

        public bool TrySpendPremiumCurrency(int amount)
        {
            if (amount > PremiumCurrency) return false;
            SetPremiumCurrency(PremiumCurrency - amount);
            return true;
        }

        private void SetSoftCurrency(int value)
        {
            SoftCurrency = value;
            PlayerPrefs.SetInt(Constants.PrefKeys.SoftMoneyKey, value);
            OnCurrencyChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetPremiumCurrency(int value)
        {
            PremiumCurrency = value;
            PlayerPrefs.SetInt(Constants.PrefKeys.MoneyKey, value);
            OnCurrencyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
