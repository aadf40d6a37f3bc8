/*
 * Holds in-memory string and sprite tables for Russian and English and answers lookups by key. The
 * static constructor fills both tables once, before any member is first used, and loads the
 * localized sprites from Resources at that moment. Each lookup first resets activeLanguage from
 * Application.systemLanguage, picking Russian only on a Russian system and English for all others,
 * then reads that language's table. A missing key is logged with its stack trace instead of
 * thrown, and the caller gets an empty string or a null sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localizator
{
    /// <summary>
    /// Public and writable, but both Get methods overwrite it from the system language before
    /// reading, so a value set elsewhere lasts only until the next lookup.
    /// </summary>
    public static Language activeLanguage = Language.ENG;
    /// <summary>
    /// The outer key is the language and the inner key is the lookup key passed by callers such as
    /// LocalizedText and AnimationText. Inner keys are compared case-sensitively, so "start" and
    /// "Start" are different entries.
    /// </summary>
    private static Dictionary<Language, Dictionary<string,string>> _localizedTexts;
    /// <summary>
    /// Same shape as the text table but holding sprites, filled in the static constructor from
    /// Resources assets.
    /// </summary>
    private static Dictionary<Language, Dictionary<string,Sprite>> _localizedSprites;
    /// <summary>
    /// Runs once when the class is first touched, so the first text lookup also pays for loading
    /// the sprite assets below.
    /// </summary>
    static Localizator() {


        _localizedTexts = new Dictionary<Language, Dictionary<string, string>>();

        // Russian entries. Several values end in a colon and space, such as the score label, so a
        // caller can append a number directly; \n sequences give line breaks in UI Text.
        _localizedTexts.Add(Language.RUS, new Dictionary<string, string>() {
            {"score", "ОЧКИ: "},
            {"user", "ИГРОК: "},
            {"name","Введите имя: "},
            {"skip","пропустить"},
            {"privacy_policy","ПОЛИТИКА КОНФИДЕНЦИАЛЬНОСТИ"},
            {"personilized_ads","ПЕРСОНАЛИЗИРОВАННАЯ РЕКЛАМА"},
            {"no","Нет"},
            {"later","Позже"},
            {"send","Отправить"},
            {"сomment","Ваш комментарий..."},
            {"rate","Оценить"},
            {"more","Ещё игры"},
            {"rateText","Ты пробежал на 5, а как ты оценишь игру?"},
            {"sound","ЗВУК"},
            {"music","МУЗЫКА"},
            {"control","УПРАВЛЕНИЕ"},
            {"sensor1","ДАТЧИК ОСВЕЩЕННОСТИ"},
            {"sensor2","КНОПКА НА ЭКРАНЕ"},
            {"b","Поздравляем \n вы побили рекорд: "},
            {"c","Поздравляем \n вы побили свой рекорд! "},
            {"best_score","ВАШ СЧЕТ: "},
            {"message_2","В помещении слишком темно \n - выбрано управление \n 'кнопкой' по умолчанию"},
            {"message_1","Датчик не поддерживается \n - выбрано управление \n 'кнопкой' по умолчанию"},
            {"new_record"," НОВЫЙ РЕКОРД!"},
            {"computer","КОМПЬЮТЕР "},
            {"watch_ad","В этом мире можно воскреснуть после просмотра рекламы. Хочешь?" },
            {"market2","Меня схватили, ты освободишь меня, если посмотришь рекламу" },
            { "logo","Кот Вор \n Световой Раннер"},
            { "computer1","Runner2000: 87"},
            { "computer2","Rexxx: 62"},
            { "computer3","Tom “Tank”: 46"},
            { "computer4","JodY: 23"},

            {"share", "Мой счет в приложении “Желейный Медведь - Световой Раннер”: " },
            {"choose me", "Выбери меня!" },

            {"options", "Настройки" },
            { "thanks","Спасибо за отзыв!"},
            { "inputname","Ваше имя: Игрок"},
            {"player","Игрок"},

            {"connecting_no_load","Реклама не загружена"},


            { "loading","Загрузка..."},
            { "start","Старт!"},
            {"newrecord","Новый рекорд"},
            {"wow","Вау"},
            {"gameover","Конец игры"},

            {"adsForLife","В этом мире можно воскреснуть после просмотра рекламы. Хочешь?" },

            {"download","Скачать: https://app.example/download" },
            {"downloadLink","Скачать" },


            {"ADSopenCHAR","Посмотреть рекламу, чтобы открыть этого персонажа?" },
            {"ADSopenLVL","Посмотреть рекламу, чтобы открыть эту локацию?" },
            {"ADSopenAll","Посмотреть рекламу, чтобы открыть их?" },

            {"done","Готово" },

            {"AncientCemetery","Древнее кладбище" },
            {"Sahara","Пустыня" },
            {"GreenHills","Зеленые холмы" },
            {"Rockies","Скалистые горы" },
            {"Castle","Старый замок" },
            {"DenseForest","Густой лес" },
            {"Forest","Лес" },
            {"Zombie","Зомби" },
            {"JellyBear","Желейный мишка" },
            {"Cat","Котейка" },
            {"Dragon","Дракон" },
            {"Knight","Рыцарь" },
            {"CatThief","Кот-вор" },
            {"Caveman","Пещерный человек" },
            {"Archiev","Достижения" },
            {"Tasks","Задания" },
            {"Rating","Рейтинг" },
            {"Run","Пробежать" },
            {"Meters","метров" },
            {"Unlock","Открыть" },
            {"Avoid","Избежать" },
            {"Seconds","секунд" },
            {"AsCharacter","персонажем" },
            {"location","по локации" },

            { "achiveAllCharcter","Открыть всех персонажей" },
            { "achive5Charcter","Открыть 5 персонажей" },
            { "Avoid10NightCharacters","Избежать 10 ночных врагов" },
            { "Avoid30NightCharacters","Избежать 30 ночных врагов" },
            { "Avoid90NightCharacters","Избежать 90 ночных врагов" },
            { "Avoid200NightCharacters","Избежать 200 ночных врагов" },
            { "Avoid10DayCharacters","Избежать 10 дневных врагов" },
            { "Avoid30DayCharacters","Избежать 30 дневных врагов" },
            { "Avoid90DayCharacters","Избежать 90 дневных врагов" },
            { "Avoid200DayCharacters","Избежать 200 дневных врагов" },
            { "achiveRun10","Пробежать 10 метров" },
            { "achiveRun30","Пробежать 30 метров" },
            { "achiveRun90","Пробежать 90 метров" },


            { "loca","Карта" },
            { "isLocked_","закрыта" },
            { "isLocked_char","закрыт" },
            { "isLocked_mult","закрыты" },
            { "Char_","Персонаж" },
            { "and","и" },

            { "Meters_count","Метров:" },

              { "GetScore", "Заработанные очки" },
              { "ExitWindow", "Весь ваш прогресс будет потерян" },

        });




        // English entries, read for every system language other than Russian. A key added to only
        // one of the two tables returns an empty string in the other language.
        _localizedTexts.Add(Language.ENG, new Dictionary<string, string>() {
            {"score", "SCORE: "},
            {"user", "USER: "},
            {"name","Input name: "},
            {"skip","skip"},
            {"no","No"},
            {"later","Later"},
            {"сomment","Your comment..."},
            {"send","Commit"},
            {"rate","Rate"},
            {"more","MORE GAMES"},
            {"privacy_policy","PRIVACY POLICY"},
            {"personilized_ads","PERSONILIZED ADS"},
            {"rateText","5 out of 5 for your run, and how do you rate the game?"},
            {"sound","SOUND"},
            {"music","MUSIC"},
            {"control","CONTROL"},
            {"sensor1","LIGHT SENSOR"},
            {"sensor2","BUTTON"},
            {"b","Congratulation \n you broke the record: "},
            {"c","Congratulation \n you broke your own record: "},
            {"best_score","YOUR SCORE: "},
            {"new_record"," NEW RECORD!"},
            {"message_2","The room is too dark  \n - button control \n by default"},
            {"message_1","Light sensor not supported \n - button control \n by default"},
            {"computer","COMPUTER "},
            {"watch_ad","In this world, you can rise again after viewing the advertisement. Do you want to?" },
            {"market2","They catched me, you will free me if you look the ads" },
            { "logo","Cat Thief \n Light Runner"},
            { "computer1","Runner2000: 87"},
            { "computer2","Rexxx: 62"},
            { "computer3","Tom “Tank”: 46"},
            { "computer4","JodY: 23"},


            {"share",        "My score in App “Jelly Bear - Light Runner”: " },
            {"choose me",    "Choose me!" },

            {"options",      "Settings" },

            { "thanks","Thanks for your feedback!"},
            { "inputname","Your name: Player"},
            {"player","Player"},


            {"connecting_no_load","No uploaded ads"},


            {"loading","Loading..."},
            {"start","Start!"},
            {"newrecord","New Record"},
            {"wow","Wow"},
            {"gameover","Game over"},

            {"adsForLife",   "In this world, you can rise again after viewing the advertisement. Do you want it?" },

            {"download",     "Download: https://app.example/download" },
            {"downloadLink",     "Download" },

            {"ADSopenCHAR",  "Watch a short ad to unlock this hero?" },
            {"ADSopenLVL",   "Watch a short ad to unlock this location?" },
            {"ADSopenAll",   "Watch a short ad to open them?" },

            {"done","Done" },

            {"AncientCemetery","Ancient cemetery" },
            {"Sahara","Desert" },
            {"GreenHills","Green hills" },
            {"Rockies","Rocky mountains" },
            {"Castle","Old castle" },
            {"DenseForest","Dense forest" },
            {"Forest","Forest" },
            {"Zombie","Zombie" },
            {"JellyBear","Jelly bear" },
            {"Cat","Kote" },
            {"Dragon","Dragon" },
            {"Knight","Knight" },
            {"CatThief","Cat-thief" },
            {"Caveman","Caveman" },
            {"Archiev","Archiev" },
            {"Tasks","Tasks" },
            {"Rating","Rating" },
            {"Run","Run" },
            {"Meters","m" },
            {"Unlock","Unlock" },
            {"Avoid","Avoid" },
            {"Seconds","seconds" },
            {"AsCharacter","as character" },
            {"location","location" },


            { "achiveAllCharcter","Unlock all characters" },
            { "achive5Charcter","Unlock 5 characters" },
            { "Avoid10NightCharacters","Avoid 10 night enemies" },
            { "Avoid30NightCharacters","Avoid 30 night enemies" },
            { "Avoid90NightCharacters","Avoid 90 night enemies" },
            { "Avoid200NightCharacters","Avoid 200 night enemies" },
            { "Avoid10DayCharacters","Avoid 10 day enemies" },
            { "Avoid30DayCharacters","Avoid 30 day enemies" },
            { "Avoid90DayCharacters","Avoid 90 day enemies" },
            { "Avoid200DayCharacters","Avoid 200 day enemies" },
            { "achiveRun10","Run 10 m" },
            { "achiveRun30","Run 30 m" },
            { "achiveRun90","Run 90 m" },


            { "loca","Map" },
            { "isLocked_","is locked" },
            { "isLocked_char","is locked" },
            { "isLocked_mult","is locked" },
            { "Char_","Character" },
            { "and","and" },

            { "Meters_count","Meters:" },

              { "GetScore", "Earn Points" },
              { "ExitWindow", "All your progress will be lost" },
        });



        // Resources.Load runs here once. It returns null for an asset name it cannot find, and
        // that null is stored and handed out by GetSpriteValue like any other value.
        _localizedSprites = new Dictionary<Language, Dictionary<string, Sprite>>();

        // Each language has only the "title" key, and the two entries point to different Resources
        // assets.
        _localizedSprites.Add(Language.RUS, new Dictionary<string, Sprite>() {
                { "title", Resources.Load<Sprite>("logo_rus")},
            });

        _localizedSprites.Add(Language.ENG, new Dictionary<string, Sprite>() {
            { "title", Resources.Load<Sprite>("logo_eng")},
        });

    }


    /// <summary>
    /// Returns the text for key in the system's language, or an empty string when the key is absent
    /// from that language's table.
    /// </summary>
    public static string GetTextValue(string key)
    {

		// Recomputed on every call rather than once, which is why an outside assignment to
		// activeLanguage does not stick.
		if (Application.systemLanguage == SystemLanguage.Russian) { activeLanguage = Language.RUS;}else {activeLanguage = Language.ENG;}

        // Stays empty if the lookup throws, and that is what the caller then receives.
        string returnValue = string.Empty;
        try
        {
            // The indexer throws KeyNotFoundException for an unknown key and ArgumentNullException
            // for a null key; both land in the catch below.
            returnValue = _localizedTexts[activeLanguage][key];
        }
        catch (System.Exception t)
        {
            // Only the stack trace is logged, not the exception message, and execution continues
            // with the empty result.
            Debug.Log(t.StackTrace);
        }
        return returnValue;
    }
    /// <summary>
    /// Uses the same language selection and error handling as GetTextValue, but for sprites. A
    /// missing key gives null, which LocalizedImage assigns to its Image as is.
    /// </summary>
    public static Sprite GetSpriteValue(string key)
    {
		if (Application.systemLanguage == SystemLanguage.Russian) { activeLanguage = Language.RUS;}else {activeLanguage = Language.ENG;}

        try
        {
            return _localizedSprites[activeLanguage][key];
        }
        catch (System.Exception t)
        {
            Debug.Log(t.StackTrace);
            return null;
        }
    }
}
