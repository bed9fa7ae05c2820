/*
 * Runs the end-of-race result screen. OpenMainGameResultUI builds the panel, hands it the
 * settlement data and calls Init, which fills the static labels and starts UIProcess. On a win,
 * UIProcess animates money, experience, three star checks, mileage digits and a five-card shuffle.
 * On a loss it animates money only and saves it at once. The win animations leave their outcomes
 * in fields (curLevel, curTotalExp, isLevelUp, star, tempDistance), so SaveData writes whatever
 * they have reached when it runs. BackToMenu, ReloadLevel and OnApplicationQuit call SaveData only
 * on a win, and isSaved limits it to one run per screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainGameResultUICtrl : GameCtrlBase
{
    /// <summary>
    /// Set by Init each time the screen opens; OnApplicationQuit reaches SaveData through it.
    /// </summary>
    public static MainGameResultUICtrl instance = null;
    public SettlementData settlementData;	// 结算数据
	private int[] rewards;					// 装备(卡片)奖励
    /// <summary>
    /// Reset to zero by Init each time the screen opens.
    /// </summary>
    public static int count;                // 获得卡片数量
    /// <summary>
    /// Reset by Init, then set by InitData when map 2 or map 3 still has zero stars stored.
    /// </summary>
    public static bool isFirstPassLevel;    // 首次通关

    /* Load */
    private int curLevel;                   // 升级后等级
    private float curTotalExp;              // 最终玩家经验值
    private bool isLevelUp;                 // 是否升级
	private UIPanel[] stars;				// 结算三星
    /// <summary>
    /// Counts stars awarded so far and doubles as the index of the next star panel; UpdateStar
    /// raises it only after its one-second animation.
    /// </summary>
    private int star;                       // 改动的星级数目
    /// <summary>
    /// Chosen once in UpdateDistance and added to the stored mileage by SaveData.
    /// </summary>
    private int tempDistance;               // 增加的里程数
    private List<GameObject> cards = new List<GameObject>();    // 卡片
    private bool isSaved;                   // rewards saved by SaveData

    /* Methods */
    public static GameObject OpenMainGameResultUI(GameObject parent, SettlementData _settlementData) 
    {
        GameObject mgrui = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/MainGameResultUIPanel"));
        mgrui.name = "MainGameResultUIPanel";
        MainGameResultUICtrl mgruiData = mgrui.GetComponent<MainGameResultUICtrl>();
        mgruiData.settlementData = _settlementData;
        // Init must come after settlementData is assigned, because InitData reads it straight
        // away.
        mgruiData.Init();
        return mgrui;
    }

    protected override void Init()
    {
        instance = this;
        count = 0;
        isFirstPassLevel = false;
        InitData();
        Camera.main.enabled = false;
        // UIProcess first waits one second, so the labels set by InitData show unchanged until
        // then.
        StartCoroutine(UIProcess());
        base.Init();
    }

    private void OpenningAnimation() {
        // Grows the panel from zero to full size over half a second, then removes the tween so a
        // later Begin starts from a fresh component.
        TweenScale ts = UITweener.Begin<TweenScale>(this.gameObject, 0.5f);
        ts.from = Vector3.zero;
        ts.to = Vector3.one;
        ts.AddOnFinished(delegate() {
            Destroy(GetComponent<TweenScale>());
        });
    }
    
    /// <summary>
    /// 初始化显示的数据
    /// </summary>
    private void InitData() {
        Time.timeScale = 1f;
        // The mask stays on until RandomCards finishes on a win, or until EnableButton runs on a
        // loss.
        this["mask"].Set(true);
        this["title"].Set(RaceManager.target ? "successed" : "failed");
        this["title"].target.GetComponent<UISprite>().MakePixelPerfect();
		// The reward ids come from GameManager.stMapInfo, not settlementData; CardsAnimation gives
		// rewards[i] to card i.
		rewards = new int[5] { GameManager.stMapInfo.reward_1, GameManager.stMapInfo.reward_2, GameManager.stMapInfo.reward_3, GameManager.stMapInfo.reward_4, GameManager.stMapInfo.reward_5 };
        this["resume"].Set(false);
        this["restart"].Set(false);
        // Set to 0.25 here and raised to 1 by EnableButton, together with the resume and restart
        // buttons.
        this["resumeIcon"].Set(0.25f);
        // Padded to eight digits so MoneyChangingAnimation can swap trailing digits while keeping
        // the leading ones.
        this["money"].Set(FillUpZero(settlementData.playerinfo.money));
        this["head"].Set(string.Format("rolehead{0}", settlementData.stRoleInfo.id));
        this["headFrame"].Set(string.Format("frame_{0}", settlementData.stRoleInfo.color));
        this["nameandlevel"].Set(string.Format("{0}{1}", settlementData.stRoleInfo.name, settlementData.dyRoleInfo.level));
        // 577 is the bar width at a full level; e.g. 150 exp of a 600 threshold gives 0.25 × 577 =
        // 144.
        this["expBar"].Set((int )((float)settlementData.dyRoleInfo.exp / Tools.CalcRoleExp(settlementData.dyRoleInfo.level) * 577));
        this["distance"].Set(string.Format("{0} 驾驶里程数:", settlementData.stRoleInfo.name));
        this["targetLabel"].Set(settlementData.stMapInfo.target);
        this["missionLabel"].Set(settlementData.stMapInfo.mission);
        this["levelName"].Set(settlementData.stMapInfo.title);
        this["targetTime"].Set(settlementData.stMapInfo.time + "00");
        this["currentTime"].Set(Tools.ParseTimeToString(settlementData.time));
        string distance = FillUpZero(settlementData.dyRoleInfo.mileage);
        // Label k receives character Length-1-k, so with eight labels, label 0 holds the units
        // digit; UpdateDistance indexes the same grid the same way.
        UILabel[] uiNumbers = this["distanceGrid"].target.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < uiNumbers.Length; i++) {
            uiNumbers[uiNumbers.Length - 1 - i].text = distance.Substring(i, 1);
        }
        this["sp"].Set(GameManager.stMapInfo.vitnum + "X");

        // Zero stars stored on map 2 or 3 means this is the first clear of that map.
        if ((settlementData.dyMapInfo.id == 2 && settlementData.dyMapInfo.star == 0) || (settlementData.dyMapInfo.id == 3 && settlementData.dyMapInfo.star == 0)) {
            isFirstPassLevel = true;
        }
    }

    /// <summary>
    /// On a win, all the animations start in the same frame and run concurrently; the loss path
    /// only updates money, which also saves and enables the buttons.
    /// </summary>
    private IEnumerator<WaitForSeconds> UIProcess() {
        yield return new WaitForSeconds(1f);
        if (RaceManager.target) {
            UpdateMoney();
            UpdatePlayerInfo();
            StartCoroutine(UpdateTargets());
            UpdateDistance();
            StartCoroutine(CardsAnimation());
        }
        else {
            UpdateMoney();
        }
    }

    /// <summary>
    /// 更新金钱
    /// </summary>
    private void UpdateMoney() {
        if (RaceManager.target) {
            // On a win the total is only displayed and animated here; SaveData adds rewardmoney
            // plus money to the player record later.
            this["moneyPlus"].Set(string.Format("+{0}", settlementData.stMapInfo.rewardmoney + settlementData.money));
            PlusNumberAnimation(this["moneyPlus"].target.gameObject);
            this["moneyPlusIcon"].Set(true);
            StartCoroutine(ArrowAnimation(this["moneyPlusIcon"].target.gameObject, 2f));
            StartCoroutine(MoneyChangingAnimation(settlementData.playerinfo.money, settlementData.playerinfo.money + settlementData.stMapInfo.rewardmoney + settlementData.money));
            StartCoroutine(MoneyAudio());
        }
        else {
            // On a loss, only the money picked up during the race is shown, added to the player
            // record and persisted at once.
            this["moneyPlus"].Set(string.Format("+{0}", settlementData.money));
            PlusNumberAnimation(this["moneyPlus"].target.gameObject);
            this["moneyPlusIcon"].Set(true);
            StartCoroutine(ArrowAnimation(this["moneyPlusIcon"].target.gameObject, 2f));
            StartCoroutine(MoneyChangingAnimation(settlementData.playerinfo.money, settlementData.playerinfo.money + settlementData.money));
            StartCoroutine(MoneyAudio());
            settlementData.playerinfo.money += settlementData.money;
            LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);
            EnableButton();
            // 成就
            AchievementManager.UpdateAchievementState(50, settlementData.money);
            AchievementManager.UpdateAchievementState(51, settlementData.money);
            AchievementManager.UpdateAchievementState(52, settlementData.money);
        }
    }

    /// <summary>
    /// 金钱变化动画
    /// </summary>
    /// <param name="money"></param>
    /// <param name="moneyPlus"></param>
    /// <returns></returns>
    private IEnumerator<WaitForSeconds> MoneyChangingAnimation(int money, int moneyPlus) {
        // Animates the eight-digit money label over two seconds, settling the changed digits from
        // the left. index is how many trailing digits differ: 1200 → 1350 gives 3. Each of the
        // index slots lasts 2/index seconds. In slot i, the last index-i digits are replaced by a
        // random number with that many digits, so "00001350" shows "00001" plus 100–998, then plus
        // 10–98, then plus 1–8. After two seconds the exact final label is set. With index 0, only
        // the final label is shown.
        string moneyLabel = FillUpZero(moneyPlus);
        int index = CalcValueDifference(money, moneyPlus);
        float time = Time.time;
        bool isChange = false;
        while (true) {
            isChange = false;
            for (int i = 0; i < index; i++) {
                if (isChange) {
                    break;
                }
                // isChange stops at the first slot whose end time has not yet passed, so only the
                // current slot is drawn each tick.
                if (Time.time - time <= 2f * (i + 1) / index) {
                    isChange = true;
                    int[] minandmax = CalcMinAndMax(index - i);
                    this["money"].Set(string.Format("{0}{1}", moneyLabel.Substring(0, moneyLabel.Length - (index - i)), Random.Range(minandmax[0], minandmax[1])));
                }
            }
            if (Time.time - time >= 2f) {
                this["money"].Set(moneyLabel);
                break;
            }
            yield return new WaitForSeconds(0.025f);
        }
    }

    /// <summary>
    /// 金钱音效
    /// </summary>
    /// <returns></returns>
    private IEnumerator<WaitForSeconds> MoneyAudio() {
        // Plays the coin sound eight times, 0.1 s apart.
        int i = 0;
        while (true) {
            GameAudioManager.PlayAudio("game_get_coin");
            yield return new WaitForSeconds(0.1f);
            i++;
            if (i == 8) {
                break;
            }
        }
    }

    /// <summary>
    /// 更新玩家信息
    /// </summary>
    private void UpdatePlayerInfo() {
        this["expPlus"].Set(string.Format("+{0}", settlementData.stMapInfo.rewardexperience));
        PlusNumberAnimation(this["expPlus"].target.gameObject);
        this["expPlusIcon"].Set(true);
        StartCoroutine(ArrowAnimation(this["expPlusIcon"].target.gameObject, 2f));
        // Passes the reward separately from the current exp so the animation can detect a crossed
        // level threshold.
        StartCoroutine(ExpChangingAnimation(settlementData.dyRoleInfo.exp, settlementData.stMapInfo.rewardexperience, settlementData.dyRoleInfo.level));
    }

    /// <summary>
    /// 更新玩家经验动画
    /// </summary>
    /// <param name="exp"></param>
    /// <param name="expPlus"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    private IEnumerator<WaitForFixedUpdate> ExpChangingAnimation(int exp, int expPlus, int level) {
        // Moves the bar for one level over one second, stepping at fixed updates. If the total
        // reaches the threshold, it fills the bar, shows the next level and starts a new run at
        // level + 1 with the leftover exp. That run overwrites curLevel and curTotalExp when it
        // ends. Example: level 5, threshold 100, exp 80, reward 50 gives a total of 130. The bar
        // fills, the label shows level 6, and run (0, 30, 6) finally stores level 6 and 30 exp.
        int totalExp = exp + expPlus;
        float levelUpExp = Tools.CalcRoleExp(level);
        float startTime = Time.time;
        float endTime = 0;
        if (totalExp < levelUpExp) {
            while (endTime < 1f) {
                endTime = (Time.time - startTime) / 1f;
                // exp divided by the float levelUpExp is a float division, so the bar moves in
                // fractions of a level.
                this["expBar"].Set((int )Mathf.Lerp(exp / levelUpExp * 577, totalExp / levelUpExp * 577, endTime));
                yield return new WaitForFixedUpdate();
            }
        }
        else {
            // Set in every run that crosses a threshold; SaveData applies level-up effects only
            // when it is true.
            isLevelUp = true;
            while (endTime < 1f) {
                endTime = (Time.time - startTime) / 1f;
                this["expBar"].Set((int )Mathf.Lerp(exp / levelUpExp * 577, 577, endTime));
                yield return new WaitForFixedUpdate();
            }
            this["nameandlevel"].Set(string.Format("{0}{1}", settlementData.stRoleInfo.name, level + 1));
            if (level + 1 < 20) {
                StartCoroutine(ExpChangingAnimation(0, (int)(totalExp - levelUpExp), level + 1));
            }
            else if (level + 1 == 20) {
                // Level 20 is the last: no further run, so this one leaves level 20 and the rest.
                level++;
                totalExp -= (int)levelUpExp;
            }
        }
        // In a crossing run below level 20, these values are written immediately and later
        // replaced by the chained run.
        curLevel = level;
        curTotalExp = totalExp;
    }

    /// <summary>
    /// 完成目标
    /// </summary>
    /// <returns></returns>
    private IEnumerator<WaitForSeconds> UpdateTargets() {
        // Each check waits 0.75 s after starting, so checks land at about 0.75, 2.75 and 4.75 s.
        // UpdateStar raises star one second after its check lands, so the mission and time checks
        // see star ≥ 1 only if the target star was earned.
        stars = this["starGrid"].target.GetComponentsInChildren<UIPanel>();
        StartCoroutine(CheckTarget());
        yield return new WaitForSeconds(2f);
        StartCoroutine(CheckMission());
        yield return new WaitForSeconds(2f);
        StartCoroutine(CheckTime());
    }

    private IEnumerator<WaitForSeconds> CheckTarget() {
        yield return new WaitForSeconds(0.75f);
        if (RaceManager.target) {
            this["targetCheckBox"].Set("Square_complete");
            // star is 0 here, so the first star panel animates.
            StartCoroutine(UpdateStar(star));
            // The target, mission and time flags go onto the map record, which SaveData persists
            // through UpdateDyMap.
            settlementData.dyMapInfo.target0 = true;
        }
        else {
            this["targetCheckBox"].Set("Square_incomplete");
        }
    }

    private IEnumerator<WaitForSeconds> CheckMission() {
        yield return new WaitForSeconds(0.75f);
        // A mission counts only if the target star has already been awarded.
        if (RaceManager.mission && star != 0) {
            this["missionCheckBox"].Set("Square_complete");
            StartCoroutine(UpdateStar(star));
            settlementData.dyMapInfo.target1 = true;
        }
        else {
            this["missionCheckBox"].Set("Square_incomplete");
        }
    }

    private IEnumerator<WaitForSeconds> CheckTime() {
        yield return new WaitForSeconds(0.75f);
        // Like the mission, the time goal counts only after the target star has been awarded.
        if (RaceManager.time && star != 0) {
            this["timeCheckBox"].Set("Square_complete");
            StartCoroutine(UpdateStar(star));
            settlementData.dyMapInfo.target2 = true;
        }
        else {
            this["timeCheckBox"].Set("Square_incomplete");
        }
    }

    private IEnumerator<WaitForSeconds> UpdateStar(int num) {
        // sprites[0] is the star frame and sprites[1] is a flashing overlay. The overlay pulses in
        // alpha for 0.75 s, the frame then switches sprite, and the overlay is hidden before star
        // is incremented.
        UISprite[] sprites = stars[num].GetComponentsInChildren<UISprite>();
        TweenAlpha alpha = UITweener.Begin<TweenAlpha>(sprites[1].gameObject, 0.5f);
        alpha.from = 0;
        alpha.to = 1;
        alpha.style = UITweener.Style.PingPong;
        yield return new WaitForSeconds(0.75f);
        sprites[0].spriteName = "Square_star1";
        yield return new WaitForSeconds(0.25f);
        NGUITools.SetActive(sprites[1].gameObject, false);
        star++;
    }

    private void UpdateDistance() {
        // Adds a random 1–999 to the map's mileage, since Random.Range with integers excludes the
        // upper bound.
        tempDistance = settlementData.stMapInfo.mileage + Random.Range(1, 1000);
        this["distancePlus"].Set(string.Format("+{0}", tempDistance));
        PlusNumberAnimation(this["distancePlus"].target.gameObject);
        string distance = FillUpZero(settlementData.dyRoleInfo.mileage + tempDistance);
        // index is how many trailing digits change, e.g. 1234 → 2034 gives 4 (the new number has
        // no extra digits, and the first digit already differs). One rolling animation starts for
        // each of those digits, with i = 0 as the units digit.
        int index = CalcValueDifference(settlementData.dyRoleInfo.mileage, settlementData.dyRoleInfo.mileage + tempDistance);
        this["distancePlusIcon"].Set(true);
        // The arrow lasts 1.5 + (index+1) × 0.3 s, which is the units digit's spin time plus one
        // second for its landing.
        StartCoroutine(ArrowAnimation(this["distancePlusIcon"].target.gameObject, 0.5f + ((index + 1) * 0.3f) + 1f));
        UILabel[] uiNumbers = this["distanceGrid"].target.GetComponentsInChildren<UILabel>();
        UILabel[] tempUiNumbers = this["distanceTempGrid"].target.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < index; i++) {
            StartCoroutine(DistanceChangingAnimation(uiNumbers[i].gameObject, tempUiNumbers[i].gameObject, index, i, int.Parse(distance.Substring(distance.Length - 1 - i, 1))));
        }
    }

    /// <summary>
    /// Rolls one distance digit. The digit jumps up, then loops through 0–9 every 0.1 s for 0.5 +
    /// (length-index+1) × 0.3 s, so the units digit (index 0) spins longest. With length 4, units
    /// spin 2.0 s and index 3 spins 1.1 s. The temp label then slides up showing the digit before
    /// the target, and the real label drops in from below after 0.15 s showing the target.
    /// </summary>
    private IEnumerator<WaitForSeconds> DistanceChangingAnimation(GameObject num, GameObject tempNum, int length, int index, int distancePlus) {
        TweenPosition pos1 = UITweener.Begin<TweenPosition>(num, 0.05f);
        pos1.from = num.transform.localPosition;
        pos1.to = num.transform.localPosition + Vector3.up * 20;
        pos1.AddOnFinished(delegate() {
            Destroy(num.GetComponent<TweenPosition>());
        });
        yield return new WaitForSeconds(0.05f);
        TweenPosition pos2 = UITweener.Begin<TweenPosition>(num, 0.1f);
        pos2.from = num.transform.localPosition - Vector3.up * 40;
        pos2.to = num.transform.localPosition;
        pos2.style = UITweener.Style.Loop;
        float time = Time.time;
        int digit = int.Parse(num.GetComponent<UILabel>().text);
        while (true) {
            // Wraps 9 back to 0.
            digit = ++digit >= 10 ? 0 : digit;
            num.GetComponent<UILabel>().text = digit.ToString();
            yield return new WaitForSeconds(0.1f);
            if (Time.time - time >= 0.5f + (length - index + 1) * 0.3f) {
                break;
            }
        }
        num.transform.localPosition = new Vector3(num.transform.localPosition.x, 20, 0);
        TweenPosition pos3 = UITweener.Begin<TweenPosition>(tempNum, 0.4f);
        pos3.from = tempNum.transform.localPosition;
        pos3.to = tempNum.transform.localPosition + Vector3.up * 40;
        pos3.AddOnFinished(delegate() {
            Destroy(tempNum.GetComponent<TweenPosition>());
        });
        // A target of 0 is preceded by 9 on the wheel.
        if (distancePlus == 0) {
            tempNum.GetComponent<UILabel>().text = "9";
        }
        else {
            tempNum.GetComponent<UILabel>().text = (distancePlus - 1).ToString();
        }

        TweenPosition pos4 = UITweener.Begin<TweenPosition>(num, 0.3f);
        pos4.from = new Vector3(num.transform.localPosition.x, -20, 0);
        pos4.to = new Vector3(num.transform.localPosition.x, 0, 0);
        pos4.delay = 0.15f;
        pos4.AddOnFinished(delegate() {
            Destroy(num.GetComponent<TweenPosition>());
        });
        num.GetComponent<UILabel>().text = distancePlus.ToString();
    }

    /// <summary>
    /// Bobs the arrow 10 units up and down, fades it for its last 0.5 s, then removes both tweens
    /// and hides it. Its total life equals time.
    /// </summary>
    private IEnumerator<WaitForSeconds> ArrowAnimation(GameObject arrow, float time) {
        // 箭头向上动画
        TweenPosition pos = UITweener.Begin<TweenPosition>(arrow, 0.5f);
        pos.to = Vector3.up * 10;
        pos.style = UITweener.Style.PingPong;
        yield return new WaitForSeconds(time - 0.5f);
        // 箭头消失动画
        TweenAlpha alpha = UITweener.Begin<TweenAlpha>(arrow, 0.5f);
        alpha.from = 1;
        alpha.to = 0;
        yield return new WaitForSeconds(0.5f);
        Destroy(arrow.GetComponent<TweenPosition>());
        Destroy(arrow.GetComponent<TweenAlpha>());
        NGUITools.SetActive(arrow, false);
    }

    private void PlusNumberAnimation(GameObject num) {
        // Drifts the "+N" label upward by 20 units over two seconds.
        TweenPosition pos = UITweener.Begin<TweenPosition>(num, 2f);
        pos.from = num.transform.localPosition;
        pos.to = num.transform.localPosition + Vector3.up * 20;
    }

    /// <summary>
    /// Fades the background in over 0.5 s, holds it for time, then fades it out; each tween removes
    /// itself when done.
    /// </summary>
    private IEnumerator<WaitForSeconds> TargetBgsAnimation(GameObject bg, float time) {
        TweenAlpha alpha1 = UITweener.Begin<TweenAlpha>(bg, 0.5f);
        alpha1.from = 0;
        alpha1.to = 1;
        alpha1.AddOnFinished(delegate() {
            Destroy(bg.GetComponent<TweenAlpha>());
        });
        yield return new WaitForSeconds(time);
        TweenAlpha alpha2 = UITweener.Begin<TweenAlpha>(bg, 0.5f);
        alpha2.from = 1;
        alpha2.to = 0;
        alpha2.AddOnFinished(delegate() {
            Destroy(bg.GetComponent<TweenAlpha>());
        });
    }

    private System.Collections.IEnumerator CardsAnimation() {
        // Card i receives reward id rewards[i].
        for (int i = 0; i < 5; i++) {
			cards.Add(CardItemCtrl.OpenCardItem(this["cardGrid"].target.gameObject, i, rewards[i]));
        }
        this["cardGrid"].target.GetComponent<UIGrid>().Reposition();
        // Waits 3.5 s after the cards are laid out, then waits for the whole shuffle before the
        // tutorial step.
        yield return new WaitForSeconds(3.5f);
        // 洗牌
        yield return StartCoroutine(RandomCards());
        // 新手引导
        if (GameManager.playerInfo.gameguide == 10) {
            int cardIndex = 0;
            for (int i = 0; i < 5; i++) {
                // Picks the card whose local x is 1411 after shuffling; if none matches, card 0 is
                // used.
                if (cards[i].transform.localPosition.x == 1411) {
                    cardIndex = i;
                    break;
                }
            }
            this["tutorial"].Set(true);
            this["cardBtn"].target.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate() {
                cards[cardIndex].GetComponent<CardItemCtrl>().TurnCard();
            }));
            // Advancing the guide step and persisting it makes this tutorial branch run once.
            GameManager.playerInfo.gameguide++;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
        }
    }

    private IEnumerator<WaitForSeconds> RandomCards() {
        // Shuffles six times, keeping the previous arrangement in nums, so each new arrangement
        // moves every card. Tween times per round are 0.4, 0.1, 0.1, 0.2, 0.2 and 0.2 s, each
        // followed by a 0.05 s gap. The local count hides the static field of the same name, which
        // stays unchanged.
        CardItemCtrl[] cardItems = this["cardGrid"].target.GetComponentsInChildren<CardItemCtrl>();
        List<int> nums = new List<int> {0, 1, 2, 3, 4};
        int count = 0;
        float time = 0.4f;
        while (true) {
            List<int> shuffled = RandomCardIndexArray(nums);
            for (int i = 0; i < 5; i++) {
                cardItems[i].CardTweenPositon(shuffled[i], time);
            }
            nums = new List<int>();
            for (int i = 0; i < shuffled.Count; i++) {
                nums.Add(shuffled[i]);
            }
            yield return new WaitForSeconds(time + 0.05f);
            count++;
            // count is already at least 1 here, so the second round onward uses the later
            // branches.
            if (count < 1) {
                time = 0.2f;
            }
            else if(count < 3) {
                time = 0.1f;
            }
            else if(count < 6) {
                time = 0.2f;
            }
            else {
                break;
            }
        }
        this["mask"].Set(false);
    }

    /// <summary>
    /// In this class it is called only on the loss path of UpdateMoney.
    /// </summary>
    public void EnableButton() {
        this["resume"].Set(true);
        this["restart"].Set(true);
        this["resumeIcon"].Set(1f);
        this["mask"].Set(false);
    }

    public void ShowPrice(CardItemCtrl c) {
        // Shows the price on every card except the one passed in.
        foreach (var item in this["cardGrid"].target.GetComponentsInChildren<CardItemCtrl>()) {
            if (c != item) {
                item["price"].Set(true);
            }
        }
    }

    /// <summary>
    /// 将金钱转换成string，并补前导0至8位数，用于数字累积动画
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string FillUpZero(int num) {
        // Pads to eight digits, e.g. 1350 → "00001350". Longer numbers are returned as they are.
        string digits = num.ToString();
        string zero = string.Empty;
        for (int i = 0; i < 8 - digits.Length; i++) {
            zero += "0";
        }
        return string.Format("{0}{1}", zero, digits);
    }

    /// <summary>
    /// 返回数字差别(从后往前第一个不同的数字)的下标
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    private int CalcValueDifference(int num1, int num2) {
        // When num2 has more digits it returns num2's length. Otherwise it scans from the left and
        // returns the count of digits from the first difference to the end, e.g. 1200 vs 1350
        // gives 3.
        string str1 = num1.ToString();
        string str2 = num2.ToString();
        if (str2.Length > str1.Length) {
            return str2.Length;
        }
        for (int i = 0; i < str1.Length - 1; i++) {
            if (int.Parse(str1.Substring(i, 1)) != int.Parse(str2.Substring(i, 1))) {
                return str1.Length - i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 10^(index - 1) ~ 10^index - 1
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int[] CalcMinAndMax(int index) {
        // index 3 gives [100, 999]. Random.Range with integers excludes the upper bound, so 999
        // itself is never drawn.
        int[] res = new int[2];
        res[0] = (int)Mathf.Pow(10, index - 1);
        for (int i = 1; i <= index; i++) {
            res[1] += 9 * (int)Mathf.Pow(10, i - 1);
        }
        return res;
    }

    /// <summary>
    /// 返回与原数组每个位置元素都不相同的乱序数组
    /// </summary>
    /// <param name="nums"></param>
    private List<int> RandomCardIndexArray(List<int> nums) {
        // Builds a random permutation by drawing from the remaining values, then retries until no
        // position keeps its old value. For five cards, 44 of the 120 permutations qualify, so
        // this takes about 2.7 tries on average.
        bool hasSameSlot = false;
        int pick = 0;
        List<int> res;
        while (true) {
            hasSameSlot = false;
            res = new List<int>();
            List<int> left = new List<int>();
            for (int i = 0; i < nums.Count; i++) {
                left.Add(nums[i]);
            }
            for (int i = 0; i < nums.Count; i++) {
                pick = left[Random.Range(0, left.Count)];
                res.Add(pick);
                left.Remove(pick);
            }
            for (int i = 0; i < nums.Count; i++) {
                if (res[i] == nums[i]) {
                    hasSameSlot = true;
                    break;
                }
            }
            if (!hasSameSlot) {
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData() {
        // Once per screen: ReloadLevel without the stamina, then BackToMenu, would add the rewards again.
        if (isSaved) {
            return;
        }
        isSaved = true;
        // 玩家数据
        settlementData.playerinfo.money += settlementData.stMapInfo.rewardmoney + settlementData.money;
        settlementData.dyRoleInfo.exp = (int)curTotalExp;
        settlementData.dyRoleInfo.mileage += tempDistance;

        // 成就
        AchievementManager.UpdateAchievementState(50, settlementData.stMapInfo.rewardmoney + settlementData.money);
        AchievementManager.UpdateAchievementState(51, settlementData.stMapInfo.rewardmoney + settlementData.money);
        AchievementManager.UpdateAchievementState(52, settlementData.stMapInfo.rewardmoney + settlementData.money);
        // Achievements 45–48 receive whole thousands of this race's distance, rounded down by
        // integer division.
        AchievementManager.UpdateAchievementState(45, tempDistance / 1000);
        AchievementManager.UpdateAchievementState(46, tempDistance / 1000);
        AchievementManager.UpdateAchievementState(47, tempDistance / 1000);
        AchievementManager.UpdateAchievementState(48, tempDistance / 1000);

        // 角色数据
        if (isLevelUp) {
            // The seed bonus is computed from the level on the record returned by RoleLevelUp,
            // before the next line overwrites that level. It gives 3, 5, 6 or 8 per level gained
            // for colours C, B, A and S.
            settlementData.dyRoleInfo = Tools.RoleLevelUp(settlementData.stRoleInfo, settlementData.dyRoleInfo, curLevel);
            if (settlementData.dyRoleInfo.color == "C") {
                settlementData.dyRoleInfo.seed += 3 * (curLevel - settlementData.dyRoleInfo.level);
            }
            else if (settlementData.dyRoleInfo.color == "B") {
                settlementData.dyRoleInfo.seed += 5 * (curLevel - settlementData.dyRoleInfo.level);
            }
            else if (settlementData.dyRoleInfo.color == "A") {
                settlementData.dyRoleInfo.seed += 6 * (curLevel - settlementData.dyRoleInfo.level);
            }
            else if (settlementData.dyRoleInfo.color == "S") {
                settlementData.dyRoleInfo.seed += 8 * (curLevel - settlementData.dyRoleInfo.level);
            }
            settlementData.dyRoleInfo.level = curLevel;
            if (curLevel == 20) {
                AchievementManager.UpdateAchievementState(42, 1);
            }
        }

        if (star != 0) {
            // 地图数据
            if (settlementData.dyMapInfo.star < star) {
                settlementData.dyMapInfo.star = star;
                AchievementManager.UpdateAchievementState(settlementData.stMapInfo.id - 1, star);
                if (star == 3) {
                    AchievementManager.UpdateAchievementState(30, 1);
                }
                if(settlementData.dyMapInfo.id == 30) {
                    AchievementManager.UpdateAchievementState(49, 1);
                }

                // Sums num across achievements 0 through 28 and feeds the total to achievements
                // 55–60.
                int res = 0;
                for (int i = 0; i < 29; i++) {
                    res += AchievementManager.achievements[i].num;
                }
                AchievementManager.UpdateAchievementState(55, res);
                AchievementManager.UpdateAchievementState(56, res);
                AchievementManager.UpdateAchievementState(57, res);
                AchievementManager.UpdateAchievementState(58, res);
                AchievementManager.UpdateAchievementState(59, res);
                AchievementManager.UpdateAchievementState(60, res);
            }
            // Clearing the map that has state 1 moves state 1 to the next map id; map 30 has no
            // next map.
            if (settlementData.dyMapInfo.state == 1 && settlementData.dyMapInfo.id != 30) {
                settlementData.dyMapInfo.state = 0;
                DyMapInfo dm = LocalDataService.GetDyMapInfoById(settlementData.dyMapInfo.id + 1);
                dm.state = 1;
                LocalDataService.UpdateDyMap(dm);
            }
        }
        // "00:00.000" means no best time is stored yet; otherwise the smaller time is kept.
        if (settlementData.dyMapInfo.btime.Equals("00:00.000")) {
            settlementData.dyMapInfo.btime = Tools.ParseTimeToString(settlementData.time);
        }
        else {
            settlementData.dyMapInfo.btime = settlementData.time < Tools.ParseStringToTime(settlementData.dyMapInfo.btime) ? Tools.ParseTimeToString(settlementData.time) : settlementData.dyMapInfo.btime;
        }
        
        // 数据持久化
        LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);
        LocalDataService.UpdateDyRole(settlementData.dyRoleInfo);
        LocalDataService.UpdateDyMap(settlementData.dyMapInfo);
    }

    public void SaveReward(int id) {
        // Ids 999 and 998 are diamonds and coins, credited with the amounts held in PauseUICtrl.
        // Any other id adds one to that component's stored count.
        if (id == 999) {
            settlementData.playerinfo.diamond += PauseUICtrl.diamond;
            LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);

            // 成就
            AchievementManager.UpdateAchievementState(62, PauseUICtrl.diamond);
            AchievementManager.UpdateAchievementState(63, PauseUICtrl.diamond);
        }
        else if (id == 998) {
            settlementData.playerinfo.money += PauseUICtrl.coin;
            LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);

            // 成就
            AchievementManager.UpdateAchievementState(50, PauseUICtrl.coin);
            AchievementManager.UpdateAchievementState(51, PauseUICtrl.coin);
            AchievementManager.UpdateAchievementState(52, PauseUICtrl.coin);
        }
        else {
            ComponentInfo c = LocalDataService.GetComponentInfoById(id);
            c.num++;
            LocalDataService.UpdateComponentInfoById(id, c.num); 
        }
    }

    public void BackToMenu() {
        GameAudioManager.PlayAudio("ui_button");
        if (RaceManager.target) {
            // Saves before leaving so the rewards are persisted when the menu scene loads.
            SaveData();
        }
        GameManager.isPauseToMainmenu = false;
        // Records the map just played for the main menu, then loads UIGame through the loading
        // scene.
        MainMenuUICtrl.lastPassLevel = GameManager.stMapInfo.id;
        Loading.LoadingSceneName = "UIGame";
        Loading.EnterLoadingScene();
    }

    public void ReloadLevel() {
        GameAudioManager.PlayAudio("ui_button");
        if (RaceManager.target) {
            SaveData();
        }
        // Reloads the player from storage after SaveData, so the stamina check and deduction use
        // the freshly saved record.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        if (UIManager.instance.playerInfo.sp >= settlementData.stMapInfo.vitnum) {
            UIManager.instance.playerInfo.sp -= settlementData.stMapInfo.vitnum;
            // The same cost is also taken from the settlement copy so both copies stay in step.
            settlementData.playerinfo.sp -= settlementData.stMapInfo.vitnum;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
            Loading.LoadingSceneName = "MainGame";
            Loading.EnterLoadingScene();
        }
        else {
            // With too little stamina, the screen stays open and a message explains how to get
            // more.
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("没有足够的体力值,请到商城购买\n退出游戏休息一会也能恢复体力");
        }
    }

    private void OnApplicationQuit() {
        // Saves a win if the game closes on this screen.
        if (RaceManager.target) {
            MainGameResultUICtrl.instance.SaveData();
        }
    }
}
