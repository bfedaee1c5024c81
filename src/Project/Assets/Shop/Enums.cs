using UnityEngine;
using UnityEngine.UI;


public enum BackgroundType {
    forest,
    hills,
    autumn,
    hell,
    desert,
    laboratory,
    moscow
}

public enum BirdLevel {
    high,
    low
}


/// <summary>
/// Способ оплаты товара в магазине
/// </summary>
public enum PaymentType {
    /// <summary>
    /// Реальными деньгами
    /// </summary>
    InApp,
    /// <summary>
    /// Игровой валютой
    /// </summary>
    Coin,
}
