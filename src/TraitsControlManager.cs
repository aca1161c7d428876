/*
 * Lets the player browse squad soldiers, inspect a trait, and buy or clear traits, paying with
 * energy and credits kept on GameManager.instance. The selected soldier is an index into
 * GameManager.instance.squad, and the selected trait comes from the clicked button's name.
 * RefreshTraitsWindow redraws after every selection change or purchase. The price PickTrait shows
 * and the charge AcquireTrait makes both come from the soldier's current trait count.
 */
using System;
using UnityEngine;

public class TraitsControlManager : MonoBehaviour {

    public UILabel chosenTraitName;
    public UILabel chosenTraitDescription;
    public UILabel creditsToAcquire;
    public UILabel energyToAcquire;
    public UILabel chosenSoldierName;
    /// <summary>
    /// Index into GameManager.instance.squad; set to 0 when the window opens and wrapped by the
    /// next and previous buttons.
    /// </summary>
    int chosenSoldier;

    /// <summary>
    /// Trait index picked by PickTrait; -1 means none is picked, and every refresh resets it to -1
    /// and hides the detail panel.
    /// </summary>
    int chosenTrait = -1;

    /// <summary>
    /// The four name and description arrays each hold 29 entries in the same order, so one index
    /// gives a trait's name and description in either language; a Trait cast to int is used as that
    /// index.
    /// </summary>
    string[] traitsNames = { "Injured eye", "Injured leg", "Clumsy", "Sickly", "Unlucky", "Weak in spirit" ,"Sharp sight", "Agile", "Resilient", "Steady", "Quick", "Thick skin", "Focused", "Tenacious", "Experienced healer", "Experienced grenadier", "Shotguns master", "Rifles master", "Pistols master", "Heavy master", "Daredevil", "Dumb", "Smart", "Robots Killer", "Swarm killer", "Perceptive", "Maniac", "Masochist", "Impulsive" };
    string[] traitsNamesRus = { "Травма глаза", "Травма ноги", "Неуклюжий", "Больной", "Неудачник" , "Слаб духом", "Острый взор", "Ловкий", "Выносливый", "Непоколебимый", "Быстрый", "Толстокожий", "Сфокусированный", "Живучий", "Опытный лекарь", "Опытный гранатометчик", "Мастер дробовиков", "Мастер винтовок", "Мастер пистолетов", "Мастер тяж. оружия", "Сорвиголова", "Глупый", "Умный", "Убийца роботов", "Убийца роя", "Чувствительный", "Маньяк", "Мазохист", "Импульсивный" };


    string[] traitsDescriptions = {"-10% accuracy", "-1 move speed", "-10% dodge chance", "-20 health","-10% crit chance", "-20 energy", "+10% accuracy", "+10% dodge chance", "+20 health", "+25% chance to resist stun", "+1 move speed", "+1 armor", "increased energy/rage/focus restoration", "increased healing with Taking Fire and Survival Instincts abilities", "medkit has a chance to use less energy and heal more health", "Grenade has a chance to deal more damage", "+15% damage to shotguns", "+15% damage to rifles", "+15% damage to pistols and smgs", "+15% damage to heavy weaponry", "When health is below 25% increses dodge chance", "-20% experience gained", "+20% experience gained", "+15% damage when attacking robots", "+15% damage when attacking swarm", "Increases vision range", "After killing an enemy has a chance to heal himself", "When receiving damage has a chance to heal himself", "Has a chance to gain bonus action point after attacking" };
    string[] traitsDescriptionsRus = { "-10% точность", "-1 скорость бега", "-10% шанс уклонения", "-20 здоровья", "-10% шанс крита", "-20 энергии", "+10% точности", "+10% шанса уклонения", "+20 здоровья", "+25% шанс сопротивления оглушению", "+1 скорости", "+1 брони", "увеличенное восстановление энергии", "увеличено лечение от умений Взять огонь на себя и Инстинкты выживания", "Медпак имеет шанс вылечить больше здоровья и потратить меньше энергии", "У гранаты есть шанс нанести увеличенный урон", "+15% урона дробовиков", "+15% урона винтовок", "+15% урона пистолетов и смг", "+15% урона тяжелого оружия", "Когда здоровье ниже 25% увеличивает шанс уклонения", "-20% получаемого опыта", "+20% получаемого опыта", "+15% урона всем роботам", "+15% урона рою", "Увеличивает радиус видимости", "После убийства врага может восстановить здоровье", "Получая урон может исцелить часть здоровья", "После атаки имеет шанс получить дополнительное очко действия" };

    public UILabel[] currentTraits;

    public GameObject chosenTWindow;
    public GameObject traitsWindow;

    public void RefreshTraitsWindow()
    {
        chosenTrait = -1;
        chosenTWindow.SetActive(false);

        chosenSoldierName.text = GameManager.instance.squad[chosenSoldier].name;
        // Slots past the soldier's trait count are blanked so traits from the previously shown
        // soldier don't linger.
        for (int i = 0; i < 4; i++)
        {
            if (i < GameManager.instance.squad[chosenSoldier].traits.Count)
            {
                // Only English and Russian are handled; with any other language the slot keeps its
                // old text.
                switch (Localization.language)
                {
                    case "English":
                        currentTraits[i].text = traitsNames[(int)GameManager.instance.squad[chosenSoldier].traits[i]];
                        break;
                    case "Russian":
                        currentTraits[i].text = traitsNamesRus[(int)GameManager.instance.squad[chosenSoldier].traits[i]];
                        break;
                }
            }
            else
            {
                currentTraits[i].text = string.Empty;
            }
        }
    }

    public void NextSoldierTraits()
    {
        // Mathf.Repeat wraps the index both ways: with three soldiers, 2 + 1 gives 0 here, and 0 -
        // 1 gives 2 in PrevSoldierTraits.
        chosenSoldier = (int)Mathf.Repeat(chosenSoldier + 1, GameManager.instance.squad.Count);
        RefreshTraitsWindow();
    }

    public void PrevSoldierTraits()
    {
        chosenSoldier = (int)Mathf.Repeat(chosenSoldier - 1, GameManager.instance.squad.Count);
        RefreshTraitsWindow();
    }

    public void PickTrait(GameObject go)
    {
        // The clicked button's GameObject name must be the trait's number, e.g. "7" for Agile;
        // Convert.ToInt32 throws on a non-numeric name.
        chosenTrait = Convert.ToInt32(go.name);
        chosenTWindow.SetActive(true);

        switch (Localization.language)
        {
            case "English":
                chosenTraitName.text = traitsNames[chosenTrait];
                chosenTraitDescription.text = traitsDescriptions[chosenTrait];
                break;
            case "Russian":
                chosenTraitName.text = traitsNamesRus[chosenTrait];
                chosenTraitDescription.text = traitsDescriptionsRus[chosenTrait];
                break;
        }
        // Price grows with the traits already owned: a soldier with two traits shows 30 credits
        // and 15 energy, the same figures AcquireTrait charges.
        creditsToAcquire.text = (10 + GameManager.instance.squad[chosenSoldier].traits.Count * 10).ToString();
        energyToAcquire.text = (5 + GameManager.instance.squad[chosenSoldier].traits.Count * 5).ToString();
    }

    /// <summary>
    /// Clears every trait of the selected soldier for a flat 10 energy, refusing with a status
    /// message when energy is below 10.
    /// </summary>
    public void RemoveAllTraits()
    {
        if(GameManager.instance.currentEnergy < 10)
        {
            GameManager.instance.statusMessage.Add("Not enough energy!", Color.red, 0);
            return;
        }
        GameManager.instance.currentEnergy -= 10;
        GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy.ToString() + "/" + GameManager.instance.GetMaxEnergy();
        GameManager.instance.squad[chosenSoldier].traits.Clear();
    }

    public void OnTraitsWindow()
    {
        traitsWindow.SetActive(true);
        // Opening always starts from the first soldier and redraws, which also clears any trait
        // left picked from a previous visit.
        chosenSoldier = 0;
        RefreshTraitsWindow();
    }

    public void CloseTraitsWindow()
    {
        traitsWindow.SetActive(false);
    }

    public void AcquireTrait()
    {
        // Costs are computed from the count before the new trait is added; with zero traits the
        // first one costs 5 energy and 10 credits.
        int energyCost = 5 + GameManager.instance.squad[chosenSoldier].traits.Count * 5;
        int creditsCost = 10 + GameManager.instance.squad[chosenSoldier].traits.Count * 10;
        // Checks run in the order limit, energy, money, and each returns before anything is
        // changed, so a refused purchase spends nothing.
        if (GameManager.instance.squad[chosenSoldier].traits.Count >= 4)
        {
            GameManager.instance.statusMessage.Add("Can't aquire more than 4 traits!", Color.red, 0);
            return;
        }
        if(GameManager.instance.currentEnergy < energyCost)
        {
            GameManager.instance.statusMessage.Add("Not enough energy!", Color.red, 0);
            return;
        }
        if(GameManager.instance.currentMoney < creditsCost)
        {
            GameManager.instance.statusMessage.Add("Not enough money!", Color.red, 0);
            return;
        }
        // The trait is added and both resources deducted only after every check has passed; the
        // labels are then rewritten to match.
        GameManager.instance.squad[chosenSoldier].traits.Add((Trait)chosenTrait);
        GameManager.instance.currentMoney -= creditsCost;
        GameManager.instance.currentEnergy -= energyCost;
        GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy.ToString() + "/" + GameManager.instance.GetMaxEnergy();
        GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
        // The refresh shows the new trait in its slot and resets the selection, so another
        // purchase needs a new PickTrait.
        RefreshTraitsWindow();
    }
}
