/*
 * Holds seven integer settings, each a serialized default that can be overridden at runtime. Every
 * getter returns the override when set and the serialized value otherwise. Setters write only the
 * override, so the defaults stay intact, and the int properties cannot clear an override once it
 * is set.
 */
using System;
using UnityEngine;

namespace PiggyBank
{
    [Serializable]
    public struct MetagameInfo : IOverridable
    {
        [SerializeField] private int _minUserBattlesTillSavingsBegin;
        [SerializeField] private int _maxPiggyBanksPerUser;
        [SerializeField] private int _maxCapacity;
        [SerializeField] private int _minBuyLoad;
        [SerializeField] private int _battleDeposit;
        [SerializeField] private int _upgradeDeposit;
        [SerializeField] private int _expirationHours;


        /// <summary>
        /// A null field means that setting has no override.
        /// </summary>
        private struct Overrides
        {
            public int? MinUserBattlesTillSavingsBegin;
            public int? MaxPiggyBanksPerUser;
            public int? MaxCapacity;
            public int? MinBuyLoad;
            public int? BattleDeposit;
            public int? UpgradeDeposit;
            public int? ExpirationHours;
        }
        /// <summary>
        /// Private without SerializeField, so Unity does not serialize it and overrides exist only
        /// in memory; since MetagameInfo is a struct, a write to a copy leaves the original
        /// unchanged.
        /// </summary>
        private Overrides _overrides;

        public int MinUserBattlesTillSavingsBegin
        { 
            // Example: with a serialized value of 5 and no override this returns 5; after
            // assigning 3 it returns 3.
            get => _overrides.MinUserBattlesTillSavingsBegin ?? _minUserBattlesTillSavingsBegin;
            set => _overrides.MinUserBattlesTillSavingsBegin = value;
        }

        public int MaxPiggyBanksPerUser { 
            get => _overrides.MaxPiggyBanksPerUser ?? _maxPiggyBanksPerUser;
            set => _overrides.MaxPiggyBanksPerUser = value;
        }

        public int MaxCapacity { 
            get => _overrides.MaxCapacity ?? _maxCapacity;
            set => _overrides.MaxCapacity = value;
        }

        public int MinBuyLoad { 
            get => _overrides.MinBuyLoad ?? _minBuyLoad;
            set => _overrides.MinBuyLoad = value;
        }

        public int BattleDeposit { 
            get => _overrides.BattleDeposit ?? _battleDeposit;
            set => _overrides.BattleDeposit = value;
        }

        public int UpgradeDeposit { 
            get => _overrides.UpgradeDeposit ?? _upgradeDeposit;
            set => _overrides.UpgradeDeposit = value;
        }

        public int ExpirationHours {
            get => _overrides.ExpirationHours ?? _expirationHours;
            set => _overrides.ExpirationHours = value;
        }
        
    }
}
