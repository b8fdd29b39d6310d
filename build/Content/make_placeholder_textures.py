#!/usr/bin/env python3
"""Blank placeholder art for every texture the code loads with Content.Load<Texture2D>().

Each texture is one flat, fully opaque colour of its own (hue taken from a hash of the asset
name, so a screen shows which texture is which). The few textures the code uses as a white
pixel/fill that it tints itself are pure white. Sizes come from the code: source rectangles,
frame arithmetic, origins and scales at the draw calls; for textures whose drawing code is not
written yet (playfield renderer) the size is an assumed sheet layout, noted per line.

Writes <this folder>/<asset name>.png (MonoGame loads Content/<name>.png when no .xnb exists).
Codex/Images/* (names from the codex XML) are not made here.
No PIL needed: PNGs are written with zlib + struct.  Usage: python3 make_placeholder_textures.py
"""
import colorsys, hashlib, os, struct, zlib

# name  width  height  [white|clear]      -- "#" starts a comment (evidence / assumed layout)
TABLE = """
# --- pure white: the code tints these itself
Blank                                   58   58 white  # never drawn yet; also EnemyBoss_Dragon
notexture                               58   58 white  # fog pass src 58x58 (Game1.41.cs:463); tinted black fills, white cursor (Game1.13.cs:476)
Sprites/Effects/GlimmerParticle          5    5 white  # origin 2.5, tinted by particle colour (Game1.19.cs:318)

# --- global (Game1.40.cs)
clock                                   64   62  # shader slot 1 for Cooldown (Game1.16.cs:444)
Cooldown                                64   62  # drawn over clock base rect 64x62 (Game1.16.cs:431-445)
GUI/TextBG                             256   64  # not drawn yet
Background/Tileset                     464  464  # ASSUMED 8x8 cells of 58
Sprites/SummonTarget                    58   58  # origin v2StdOffset 29,29 (Game1.14.cs:102)
Background/GreenArrow                  348   58  # src x 0/232/290, 58 wide (Game1.17.cs:256-328)
Background/Treasure                    348   58  # ASSUMED 6 cells of 58 (Treasure.m_iTexture 0-5)
Sprites/ExpCircle                      580   58  # ASSUMED 10 fill steps of 58
Sprites/Bosscirkel                    1160  116  # ASSUMED 10 fill steps of 116 (2x2 boss)
Sprites/GreenCtile                     580   58  # ASSUMED 10 fill steps of 58
Sprites/BlueCtile                      580   58  # ASSUMED 10 fill steps of 58
GUI/MarkerGreen                         60   60  # drawn at tile corner -1, scale fZoom (Game1.17.cs:33-47)
GUI/MarkerGreenzooom                    60   60  # same place/scale as MarkerGreen
GUI/Bossmarkering                      118  118  # ASSUMED 2x2 squares +2
GUI/Husmarkering                       176  176  # ASSUMED 3x3 city +2
GUI/PauseMenu                         1667 1015  # max src rect extent (Game1Campaign.cs:167, Game1.48.cs:230)
GUI/Numerictileset                     360   42  # glyphs 30x42: digits, 0 at 270, + 300, - 330 (Game1.24.cs:79-140)
GUI/NumbersGUI                         360   42  # same layout
GUI/NumbersPlus                        360   42  # same layout
GUI/NumbersMinus                       360   42  # same layout
GUI/NumbersScore                       360   42  # same layout
GUI/LevelBubbla                         64   64  # not drawn yet
Sprites/Dynamite                       232   58  # ASSUMED 4 frames of 58
Sprites/Effects/DynamiteCountdown      290   58  # ASSUMED 5 frames of 58
Sprites/diggerIcon                      40   40  # not drawn yet
Sprites/warriorIcon                     40   40  # not drawn yet
Sprites/Death                          580  174  # ASSUMED 10x3 cells of 58 (effect lives 87 ticks = 29x3)
Sprites/Deathminion                    580  174  # ASSUMED as Death
Sprites/Deathgoblin                    580  174  # ASSUMED as Death
Sprites/Deathboss                     1160  348  # ASSUMED 10x3 cells of 116 (116 ticks = 29x4)
Sprites/Effects/DiggingDust            580  232  # ASSUMED 10 frames x 4 directions of 58
Sprites/Effects/RockExplode30f70p      700  210  # name: 30 frames of 70 -> 10x3
GUI/Money                              256   32  # ASSUMED 8 coin frames of 32
Sprites/Effects/LavaParticle            16   16
Sprites/Effects/ShockwaveBlue          256  256
Sprites/Effects/Feather                 16   16
Sprites/Effects/Smoke_01                64   64
Sprites/Effects/Smoke_02                64   64
Sprites/Effects/Smoke_03                64   64
Sprites/Effects/Smoke_04                64   64
Sprites/Effects/HurtStar                32   32
Sprites/Effects/Attention               32   48
Sprites/Effects/Miss                    64   32
GUI/Min                                150   50  # origin 0,25 at 0.35 scale, 60 gap (Game1.16.cs:499-507)
GUI/Sec                                150   50  # as Min
GUI/X                                   50   50  # not drawn yet
GUI/Greenmarker_length                  58  256  # origin 29,256 (Game1.17.cs:75)
Sprites/RedC                            58   58
GUI/GUIMousepointer                    150  250  # 50x50 cells, x 0-2, y 0-4 (Game1.19.cs:24-73)
GUI/GUISlash                            32   32  # origin 16,16 (Game1.16.cs:492)
GUI/GUITiles                           512  512  # not drawn yet
GUI/GUITilesCity                       511  398  # max src extent (Game1.18.cs:353-834, 445+54 / 340+58)
GUI/GUIMainInterface                  1984  512  # max src extent (Game1.16.cs:41 563+904.., 53 1930+54)
GUI/GUICodexMenu                       887 1013  # max src extent (Game1.20.cs:396 777+110, 445 13+1000)
GUI/Warning                             64   64
GUI/WarningcirkelInner                 128  128
GUI/WarningcirkelOuter                 128  128
Sprites/Effects/LevelUp                464  116  # ASSUMED 8x2 frames of 58
Sprites/Effects/GlitterTiles          1280   64  # 20 cells 64 apart, 58 src (Game1.26.cs:95)
# large/small unit sets (xOptions.m_bLargeTextures, Game1.40.cs:392-406); ASSUMED layouts, see report
Sprites/Goblins                        928 2784  # 8 frames x 24 rows (6 anims x 4 dirs) of 116
Sprites/Goblins_small                  464 1392  # same of 58
Sprites/Enemies/Drow                   928 2320  # 8 x 20 rows (5 anims x 4 dirs) of 116
Sprites/Enemies/Drow_small             464 1160  # same of 58
Sprites/Shaman_Complete               1856 1624  # 8 frames x 7 anims of 232 (2x2 boss)
Sprites/Shaman_Complete_small          928  812  # same of 116
Sprites/Diggers                        928 2320  # 8 x 20 rows (5 anims x 4 dirs) of 116
Sprites/Diggers_small                  464 1160  # same of 58
Sprites/Warriors                       928 2320  # as Diggers
Sprites/Warriors_small                 464 1160  # as Diggers_small

# --- main menu (TextureHandler.LoadMainMenuTextures; drawn in Game1.26.cs)
GUI/Achievements/Achievements         1181  637  # src extent (Game1_Score.cs:677-768)
GUI/MainMenu/Animations/Water         1650 1500  # 3x5 cells 550x300 (Game1.26.cs:255-264)
GUI/MainMenu/Animations/LotsofDwarfs  1900  624  # 5x3 cells 380x208 (:153)
GUI/MainMenu/Animations/Stick          450  136  # 3x2 cells 150x68 (:335)
GUI/MainMenu/Animations/Dragoneyes     160   60  # no src rect, scene pos 1055,435 (:57)
GUI/MainMenu/Animations/FDwarf         500  300  # not drawn
GUI/MainMenu/Animations/Door          1110 1398  # 5x3 cells 222x466 (:164)
GUI/MainMenu/Animations/Dwarflord     1500 1200  # 5x3 cells 300x400 (:177)
GUI/MainMenu/Animations/Lizard         250  150  # 5x3 cells 50x50 (:129)
GUI/MainMenu/Animations/Flag          1400  270  # 5x3 cells 280x90 (:196)
GUI/MainMenu/Background               1920 1536  # 1920 canvas, origin y 228 above + 228 below 1080 (:37)
GUI/MainMenu/Midground                1920 1536 clear  # as Background (:268)
GUI/MainMenu/Foreground               1920 1536 clear  # as Background (:280)
GUI/MainMenu/Animations/Arcade         600  272  # 6x4 cells 100x68 (:325)
GUI/MainMenu/Animations/Skirmish      1668 1808  # 4x4 cells 417x452 (:241)
GUI/MainMenu/Animations/Skirmish_Spark 1668 1808 # same grid (:235)
GUI/MainMenu/Animations/Mosspigg       200  225  # 5x3 cells 40x75 (:111)
GUI/MainMenu/Animations/Drow           500  570  # 5x3 cells 100x190 (:216)
GUI/MainMenu/Animations/Bush          1000  300  # 5x3 cells 200x100 (:119)
GUI/MainMenu/Animations/BushF         1205  570  # 5x3 cells 241x190 (:276)
GUI/MainMenu/Animations/Fire           200  240  # 5x3 cells 40x80 (:138)
GUI/MainMenu/Animations/Codex_A       1205  570  # 5x3 cells 241x190 (:291)
GUI/MainMenu/Credits                   600 1000  # hangs from canvas top at x 165, origin y 228 (:367)
GUI/MainMenu/Selects/Arcade            300  330  # overlay on arcade machine at 797,570 (:339)
GUI/MainMenu/Selects/Codex             241  190  # same pos/scale as Codex_A cell (:300)
GUI/MainMenu/Selects/Skirmish          417  452  # same pos/scale as Skirmish cell (:251)
GUI/MainMenu/Selects/Options           420  460  # at 0,65 (:354)
GUI/MainMenu/Selects/Exit              300  420  # at 190,516 (:356)
GUI/MainMenu/Selects/Score             300  420  # at 1115,232 over treasure (:66)
GUI/MainMenu/Selects/Campaign          545  460  # covers the lord and flag cells from 1280,340 (:206)
GUI/MainMenu/Infobox                  1000  300  # centred, text wrapped to 900 (:1235-1243)
GUI/OptionsMenu/Global_local           375  250  # 3x2 cells 125 (Game1_Score.cs:193-214)
GUI/MainMenu/ScoreRoom                1920 1080  # origin x 285, scale h/1080 (Game1_Score.cs:55)
GUI/MainMenu/Po2Logo                   600  300  # centred credits logo, 0.8 scale (:391)
Background/GlowX                       600  400  # origin 300,200 at screen centre (Game1.41.cs:166)
Background/NeutralX                    600  400  # origin 300,200 (Game1.41.cs:150)
Background/LogoText                    600  100  # origin 300,50 (Game1.41.cs:151)
Tripwire                               600  300  # centred splash (Game1.41.cs:130)
Brimerix                               600  300  # not drawn
GUI/MainMenu/Animations/Basedefense   2040  182  # 8 cells 255x182 in a row (:308)
GUI/MainMenu/Selects/Towerdefense      255  182  # same pos as Basedefense cell (:311)
GUI/MainMenu/Creditsscreen             900  650  # centred credits panel, 1.2 scale (:384)
GUI/MainMenu/alnedor_logo              600  300  # not drawn
GUI/MainMenu/tonescroll_logo           600  300  # credits page: Music, scale 1 (Game1.26.cs:428)
GUI/MainMenu/yogscast_logo             400  200  # credits page: Voices, scale 1.5 (Game1.26.cs:438)
GUI/MainMenu/electricbloo_logo         600  300  # credits page: Sound Design, scale 0.8 (Game1.26.cs:452)

# --- axe throwing (LoadAxeThrowingTextures; drawn in Game1.9.cs)
Carnival/Bgr/Bottom                   1920 1145  # origin 285,65, scale h/1080 (Game1.9.cs:56)
Carnival/Bgr/Top                      1920 1145 clear  # as Bottom (Game1.9.cs:203)
Carnival/Char/Idle_Back               1200 1200  # 4x4 cells 300, 16 frames (Game1.9.cs:227)
Carnival/Char/Idle_Right              1200 1200
Carnival/Char/Idle_Front              1200 1200
Carnival/Char/Idle_Left               1200 1200
Carnival/Char/Move_Back               1200 1200
Carnival/Char/Move_Right              1200 1200
Carnival/Char/Move_Front              1200 1200
Carnival/Char/Move_Left               1200 1200
Carnival/Char/Trow_Back               1200 1200
Carnival/Char/Trow_Right              1200 1200
Carnival/Char/Trow_Front              1200 1200
Carnival/Char/Trow_Left               1200 1200
Carnival/Axe/Axe_Back                  600  600  # 4x4 cells 150 (Game1.9.cs:246)
Carnival/Axe/Axe_Right                 600  600
Carnival/Axe/Axe_Front                 600  600
Carnival/Axe/Axe_Left                  600  600
Carnival/Axe/Axe_Stuck                  38   56  # origin 19,28 (Game1.9.cs:107)
Carnival/Axe/Axe_Ammo                   76   92  # origin 38,46 (Game1.9.cs:213)
Carnival/Crowd/hurra1                 1200 1200  # 4x4 cells 300 (Game1.9.cs:235)
Carnival/Crowd/hurra2                 1200 1200
Carnival/Crowd/hurra3                 1200 1200
Carnival/Crowd/hurra4                 1200 1200
Carnival/Crowd/hurra5                 1200 1200
Carnival/Target/Goblin_target          134  150  # origin 67,120 (Game1.9.cs:98)
Carnival/Target/Goblin_hit             134  150
Carnival/Target/Elf_target             134  150
Carnival/Target/Elf_hit                134  150
Carnival/Target/zombie_target          134  150
Carnival/Target/zombie_hit             134  150
Carnival/Target/Block                  500  150  # 5 cells 100x150, iFrame 0-4 (Game1.9.cs:117)
Carnival/Pratbubbla                    200  300  # origin 99,272 (Game1.9.cs:255)
Carnival/Gold                          100   60  # score digits start 103 to the right (Game1.9.cs:256)
Carnival/Combo                         140   50  # count drawn at +145,+22 (Game1.9.cs:285)
Carnival/Help                          800  600  # centred panel (Game1.9.cs:626)
Carnival/thedude                      1200 1200  # crowd sheet (Game1.8.cs:45)

# --- sandbox (LoadSandboxTextures)
GUI/GUIMainInterface_Sandbox          1971  495  # src extent (Game1.16.cs:409-608)
GUI/Sandbox/SandboxIcons               650  260  # 65x65 cells, 10 cols x 4 rows (Game1.16.cs:556-607)
GUI/Sandbox/SandboxSetting             654  536  # drawn at centre -327,-268 (Game1.48.cs:228-265)

# --- in game (LoadIngameTextures); enemies not drawn yet, ASSUMED layouts
Sprites/Enemies/MiniSpider             464  928  # 8 x 16 rows (4 anims x 4 dirs) of 58
Sprites/Enemies/Blob                   928 1856  # same of 116 (large set)
Sprites/Enemies/Litch                 1856 1624  # 8 x 7 anims of 232 (large set, 2x2 boss)
Sprites/Enemies/Blob_small             464  928  # 8 x 16 of 58
Sprites/Enemies/Litch_small            928  812  # 8 x 7 of 116
Sprites/Enemies/Spiderqueen_small      928  812  # 8 x 7 of 116
Sprites/Enemies/Zombie                 464  928  # 8 x 16 of 58
Sprites/Enemies/Spider                 464  928
Sprites/Enemies/Skeleton               464  928
Background/Grass                       464   58  # ASSUMED 8 growth stages of 58
Sprites/Enemies/EggLiten               464   58  # ASSUMED 8 frames of 58
Sprites/Enemies/EggStor                464   58  # ASSUMED 8 frames of 58
Sprites/Enemies/Icons/Drow_icon         64   64
Sprites/Enemies/Icons/Goblin_icon       64   64
Sprites/Enemies/Icons/Spider_icon       64   64
Sprites/Enemies/Icons/Zombie_icon       64   64
Sprites/Enemies/Icons/Blob_icon         64   64
Sprites/Enemies/Icons/Shaman_icon       64   64
Sprites/Enemies/Icons/Lich_icon         64   64
Sprites/Enemies/Icons/Spiderqueen_icon  64   64
Sprites/Enemies/Icons/Skeleton_icon     64   64
Sprites/Effects/LichExplosion          928  116  # ASSUMED 8 frames of 116
Sprites/Effects/LichHit                464   58  # ASSUMED 8 frames of 58
Sprites/Effects/LichPhantom            464  232  # ASSUMED 8 frames x 4 dirs of 58
Sprites/Effects/SkeletonBoom           192   32  # ASSUMED 6 parts of 32 (Head, Arm1, Arm2, Ribcage, Spark, WholeArm)
Sprites/Effects/Net                     58   58
Sprites/Effects/Spark                   16   16
Background/Walls                       464  116  # ASSUMED 8 cols (WallType 0-6 + plain) x 2 rows (dirt/rock) of 58
Background/City_Carnival               290  290  # ASSUMED 5x5 squares (city 3x3 + ring)
Background/WallDecorations_Carnival    580  638  # 10x11 cells of 58, cell = decoration value 1-70 or 101 (skull, Game1.10.cs:20)
Background/GroundDecorations_Carnival  348  348  # ASSUMED 6x6 cells of 58 (36 ground decs)
Background/SpecialBuildings_Carnival  1200  600  # recTilesetSrc extent, 60 px squares (BuildingsManager.cs:115-272)
Background/City                        290  290
Background/WallDecorations             580  638
Background/GroundDecorations           348  348
Background/SpecialBuildings           1200  600
Background/WaterLavaFlowdown           464  116  # ASSUMED 8 frames x 2 rows (water, lava) of 58
GUI/ClickForHelp                       250   40  # origin 125,20 (Game1.33.cs:46)
GUI/HelpOff                            204   93  # close 29x33 at 117+29*0..2; button 111x31 rows 0..2 (Game1.33.cs:58-68)
GUI/CannonTarget                       116  116  # not drawn
GUI/NewHighscore                       500  200  # centred (Game1.13.cs:446)
GUI/NewHighscoreGlow                   500  200  # drawn with NewHighscore's size (Game1.13.cs:449)
GUI/NotEnoughMoney                     300   60  # not drawn
GUI/HelloIAmArrow                       60   60  # origin 30,30 (Game1.16.cs:320)
Background/Grasstiles                  232  232  # ASSUMED 4x4 cells of 58
Background/Dirttiles                   232  232  # ASSUMED 4x4 cells of 58
GUI/USoGood/Rewarder                   300  220  # centred on w-170,180; numbers at +114,160/182 (Game1.13.cs:66-112)
GUI/USoGood/Rewarder_glow              300  220  # drawn over Rewarder (Game1.13.cs:117)
GUI/USoGood/Warriorlv20                180  150  # picture at Rewarder +60,0 (Game1.13.cs:106)
GUI/USoGood/Warriorlv15                180  150
GUI/USoGood/Warriorlv10                180  150
GUI/USoGood/Cityexpanded               180  150
GUI/USoGood/50Diggers                  180  150
GUI/USoGood/100Diggers                 180  150
GUI/USoGood/250Diggers                 180  150
GUI/USoGood/500Diggers                 180  150
GUI/USoGood/1000Diggers                180  150
GUI/USoGood/15minions                  180  150
GUI/USoGood/10warriors                 180  150
GUI/USoGood/25minerals                 180  150
GUI/USoGood/50minerals                 180  150
GUI/USoGood/100minerals                180  150
GUI/USoGood/200minerals                180  150
GUI/USoGood/Cave                       180  150
GUI/USoGood/500Squares                 180  150
GUI/USoGood/1KSquares                  180  150
GUI/USoGood/5KSquares                  180  150
GUI/USoGood/10KSquares                 180  150
GUI/USoGood/25KSquares                 180  150
GUI/USoGood/50KSquares                 180  150
GUI/USoGood/100KSquares                180  150
GUI/USoGood/Diggerlv10                 180  150
GUI/USoGood/Diggerlv15                 180  150
GUI/USoGood/Diggerlv20                 180  150
GUI/USoGood/Allowance                  180  150
GUI/USoGood/Spiderqueen                180  150
GUI/USoGood/Shaman                     180  150
GUI/USoGood/Lich                       180  150
GUI/DarkModeDescription               1200  800  # intro panel, centred, scale w/1600 (Game1.43.cs:230, Game1.7.cs:1197)
GUI/ArcadeIntroScreen                 1200  800  # as above (Game1.43.cs:238)

# --- tower defence (LoadTowerDefenseTextures); not drawn yet, towers are 2x2 squares (Game1.4.cs:1285-1290)
TowerDefense/tower1                    580  174  # ASSUMED 5 levels x 116x174 each, for all 8 towers
TowerDefense/tower1projectile           16   16
TowerDefense/tower1hit                 192   32  # ASSUMED 6 frames of 32
TowerDefense/tower2                    580  174
TowerDefense/T2P1                       24   24
TowerDefense/tower3                    580  174
TowerDefense/tower4                    580  174
TowerDefense/tower5                    580  174
TowerDefense/tower6                    580  174
TowerDefense/tower7                    580  174
TowerDefense/tower8                    580  174
TowerDefense/T3A                       580  116  # ASSUMED 5 frames of 116
TowerDefense/flame                     512   64  # ASSUMED 8 frames of 64
TowerDefense/blueflame                 512   64
TowerDefense/poison                     16   16
TowerDefense/Bignet                    116  116
TowerDefense/missile                    16   32
TowerDefense/electric                   48  207  # bolt stretched by distance/207 (Game1.36.cs:622-628)
TowerDefense/buybox                    260  170  # text +30,25, buttons at y 130 (Game1.18.cs:936-962)
TowerDefense/Gate                      116  116
TowerDefense/Disabledgate              116  116
TowerDefense/circle                    256  256
TowerDefense/TowerDefenseHelp         1200  800  # centred, scale w/1600 (Game1.7.cs:1197)

# --- global, never unloaded (LoadGlobalTextures)
GUI/Achievements/Achievements_Bgr      500  160  # centred on w-290,180; text from x 168, 310 wide (Game1.43.cs:625-735)
GUI/Achievements/Achievements_BgrGlow  500  160  # drawn over Achievements_Bgr
GUI/Achievements/AchievementUnlocked   400   80  # not drawn
GUI/Achievements/Icons/Achievement_TestIcon 102 102  # one icon cell
GUI/Achievements/Icons/Ikoner         1040  416  # 104 px grid, 10 cols x 4 rows (Game1.43.cs:584-589)
GUI/Achievements/Ram                   243   77  # 3 cells 81x77 by level (Game1.43.cs:718)
GUI/Campaign/TempEnding               1280  720  # stretched to the screen (Game1.41.cs:401)
GUI/Campaign/Tips/TrainWarrior         350  250  # tip bubble 350x250, origin its centre (Game1.33.cs:23-30, Game1Campaign.cs:340-345)
GUI/Campaign/Tips/CallHome             350  250
GUI/Campaign/Tips/BuildWalls           350  250
GUI/Campaign/Tips/DrawArrows           350  250
GUI/Campaign/Tips/Dynamite             350  250
GUI/Campaign/Tips/Hole                 350  250
GUI/Campaign/Tips/MakeSolid            350  250
GUI/Campaign/Tips/MoveCamera           350  250
GUI/Campaign/Tips/Remove               350  250
GUI/WarningEcho                         70   70  # origin 35,35 (Game1.19.cs:322)
GUI/Campaign/Camp_screen              1764  556  # src 418/1098 + 666x556 (Game1Campaign.cs:159-264)
GUI/Campaign/GUIDwarfGuide            1540 1020  # 4x4 moods of 385x254, rows 255 apart (Game1Campaign.cs:64)
GUI/Campaign/GUIInfo                   844  683  # src extent incl. sound icons 796+48 (Game1Campaign.cs:74-95, Game1.44.cs:354-417)
GUI/Campaign/VoicedBy                  300   60
GUI/MainMenu/Options                  1920 1080  # origin x 285, scale h/1080 (Game1.Render.Menus.cs:31)
GUI/CityLifeBar                        150   14 white  # src width*health, tinted red->green by health (Game1.18.cs:55-76)
GUI/CityLifeBar_ram                    158   22  # frame centred over the bar (Game1.18.cs:69)
Norbefen                               600  300  # centred splash (Game1.41.cs:112)
GUI/EnterHighscore                    1014  507  # src extent, 606+3*102+102 (Game1.13.cs:363-458)
GUI/OptionsMenu/Gameplay              1100  750  # tab overlay at 100,175 (Game1.Render.Menus.cs:330)
GUI/OptionsMenu/Sound                 1100  750  # at 78,175 (:255)
GUI/OptionsMenu/Graphics              1100  750  # at 78,165 (:124)
GUI/OptionsMenu/CarnivalLol            300  200  # at 843,707 (:128)
Codex/DancingDwarf                    1280 1024  # 10x4 cells 128x256 (Game1.20.cs:550-555)
GUI/MainMenu/DarkStripe               1920    1 clear  # 1 px high, stretched x1500, origin 285 like the backgrounds (Game1_Score.cs:57)
GUI/MainMenu/Codex                    1920 1080  # origin x 285, scale h/1080 (Game1.20.cs:388)

# --- codex images: names from XML/English/CodexEntries.xml (sAssetName), loaded as "Codex/Images/" + name
#     (CodexControls.SetCursor, Game1.20.cs:251/360); drawn unscaled at 625,30 above the text at 625,400 (Game1.20.cs:508,545)
Codex/Images/Welcome                   600  370  # category 0 entry 1 (codex start, unknown help codes)
Codex/Images/MovingAround              600  370  # category 1 entry 1 ("MovingAround")
Codex/Images/CityMenu                  600  370  # category 1 entry 2 ("CityMenu")
Codex/Images/Arrows                    600  370  # category 2 entry 1 ("Arrow")
Codex/Images/Walls                     600  370  # category 2 entry 2 ("Walls")
Codex/Images/DynamiteAndHoles          600  370  # category 2 entry 3 ("Dynamite", "Holes")
Codex/Images/Solidify                  600  370  # category 2 entry 4 ("Solidify")
"""


def colour(name, salt=0):
    d = hashlib.md5(('%s#%d' % (name, salt) if salt else name).encode()).digest()
    h = int.from_bytes(d[:2], 'big') / 65536.0
    s = 0.40 + 0.55 * d[2] / 255.0
    v = 0.40 + 0.55 * d[3] / 255.0
    return tuple(int(round(c * 255)) for c in colorsys.hsv_to_rgb(h, s, v))


def colours(names, min_dist=20):
    """Hash colour per name; re-salt the hash until it is min_dist away from those taken."""
    taken, out = [], {}
    for n in sorted(names):
        salt = 0
        c = colour(n)
        while any(sum((a - b) ** 2 for a, b in zip(c, t)) < min_dist ** 2 for t in taken):
            salt += 1
            c = colour(n, salt)
        taken.append(c)
        out[n] = c
    return out


def png(w, h, rgb, alpha=255):
    row = b'\x00' + bytes(rgb + (alpha,)) * w          # filter 0 + RGBA pixels
    raw = zlib.compress(row * h, 9)

    def chunk(t, data):
        return struct.pack('>I', len(data)) + t + data + struct.pack('>I', zlib.crc32(t + data) & 0xffffffff)
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', raw) + chunk(b'IEND', b''))


def entries():
    for line in TABLE.splitlines():
        line = line.split('#', 1)[0].split()
        if line:
            yield line[0], int(line[1]), int(line[2]), line[3] if len(line) > 3 else ''


def main():
    out = os.path.dirname(os.path.abspath(__file__))
    table = list(entries())
    cols = colours([n for n, w, h, flag in table if flag != 'white'])
    seen = set()
    for name, w, h, flag in table:
        assert name.lower() not in seen, name
        seen.add(name.lower())
        path = os.path.join(out, *name.split('/')) + '.png'
        os.makedirs(os.path.dirname(path), exist_ok=True)
        with open(path, 'wb') as f:
            # 'clear': a full-scene layer drawn over the others, mostly see-through so they show
            f.write(png(w, h, (255, 255, 255) if flag == 'white' else cols[name], 48 if flag == 'clear' else 255))
    print('%d placeholder textures written under %s' % (len(seen), out))


if __name__ == '__main__':
    main()
