/*
 * Holds the shop's per-product configuration entries and looks one up by product id.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopConfig {
    public int version;
    public ShopConfigData[] configData;

    /// <summary>
    /// Linear search that returns the first entry whose product matches, or null when none does or
    /// the array is empty.
    /// </summary>
    public virtual ShopConfigData GetShopConfigData(string _product) {
        int i;
        for (i = 0; i < configData.Length; i++) {
            if (configData[i].product == _product) {
                return configData[i];
            }
        }

        return null;
    }
}
